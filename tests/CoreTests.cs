using System;
using System.Globalization;
using System.Reflection;
using Xunit;

public class CoreTests
{
	// C1: each secure type gives back what was stored, through Value and the explicit casts.
	[Fact]
	public void SecureValuesRoundTrip()
	{
		SInt i = (SInt)7;
		i.Value = -123456;
		SFloat f = (SFloat)0f;
		f.Value = 2.5f;
		SEnum<DayOfWeek> e = (SEnum<DayOfWeek>)DayOfWeek.Friday;
		Assert.Equal(-123456, (int)i);
		Assert.Equal(2.5f, (float)f);
		Assert.Equal(DayOfWeek.Friday, (DayOfWeek)e);
		Assert.Equal(DayOfWeek.Wednesday, ((SEnum<DayOfWeek>)3).Value);
		Assert.Equal("Friday", e.ToString());
	}

	[Theory]
	[InlineData(10, 3, 1)]
	[InlineData(7, 7, 0)]
	[InlineData(3, 10, -1)]
	public void SIntCompareToClampsToOne(int a, int b, int expected)
	{
		Assert.Equal(expected, new SInt(a).CompareTo(new SInt(b)));
	}

	[Theory]
	[InlineData(1f, 1.000005f, 0)]
	[InlineData(1.001f, 1f, 1)]
	[InlineData(1f, 1.001f, -1)]
	public void SFloatCompareToTreatsValuesWithin1e5AsEqual(float a, float b, int expected)
	{
		Assert.Equal(expected, new SFloat(a).CompareTo(new SFloat(b)));
	}

	[Fact]
	public void ToStringIsInvariantAndToStringFormatUsesTheCurrentCulture()
	{
		CultureInfo saved = CultureInfo.CurrentCulture;
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NegativeSign = "~";
		CultureInfo.CurrentCulture = comma;
		try
		{
			Assert.Equal("-1.5", new SFloat(-1.5f).ToString());
			Assert.Equal("~1,50", new SFloat(-1.5f).ToString("F2"));
			Assert.Equal("-42", new SInt(-42).ToString());
			Assert.Equal("~0042", new SInt(-42).ToString("D4"));
		}
		finally
		{
			CultureInfo.CurrentCulture = saved;
		}
	}

	// C2: a stored copy changed without its key raises CheaterDetected, then the read throws. The
	// exception's message is a hidden string, and the loader has no resource, so what comes out is
	// ResourceLoader's failed type initializer.
	[Fact]
	public void ChangedCopyRaisesCheaterDetectedAndTheReadThrows()
	{
		int detected = 0;
		Action count = () => detected++;
		Security.CheaterDetected += count;
		try
		{
			SInt i = Tamper(new SInt(5));
			SFloat f = Tamper(new SFloat(1.5f));
			SEnum<DayOfWeek> e = Tamper(new SEnum<DayOfWeek>(DayOfWeek.Monday));
			Assert.Throws<TypeInitializationException>(() => i.Value);
			Assert.Throws<TypeInitializationException>(() => f.Value);
			Assert.Throws<TypeInitializationException>(() => e.Value);
			Assert.Equal(3, detected);
		}
		finally
		{
			Security.CheaterDetected -= count;
		}
	}

	// C3: Init's type-name fragment and field name are hidden strings, so it stops at the loader.
	[Fact]
	public void InitStopsWithTheLoadersException()
	{
		TypeInitializationException ex = Assert.Throws<TypeInitializationException>(() => Security.Init());
		Assert.Equal("Resources.ResourceLoader", ex.TypeName);
	}

	static T Tamper<T>(T secure)
	{
		object boxed = secure;
		FieldInfo copy = typeof(T).GetField("KS", BindingFlags.NonPublic | BindingFlags.Instance);
		copy.SetValue(boxed, (uint)copy.GetValue(boxed) ^ 1u);
		return (T)boxed;
	}
}
