/*
 * Stores each secure value twice, once XORed with key K and once with key H, and decodes and
 * compares both on every read. Conversions between int, uint and float go through the per-thread
 * SharedStore.Union, which changes how the 32 bits are read but never the bits. When the two
 * decodes differ, the getter raises CheaterDetected and then throws. Constructors and setters draw
 * new keys from Security.Rng each time, and Security's static constructor creates Rng before any
 * secure struct can use it.
 */
using System;
using System.Reflection;

using Core;
using Delegates;
using Interop;
using Resources;
using Shared;
using Crypto;

public class Security
{
    /// <summary>
    /// Random class to generate random values, avoid creating thousands random classes ...
    /// </summary>
    internal static readonly Random Rng;

    /// <summary>
    /// Must be assigned before Init runs; invoking it while null throws NullReferenceException.
    /// </summary>
    [NonSerialized]
    internal static StringDecoder Resolver;

    /// <summary>
    /// Subscribe to tamper detection use 'Security.CheaterDetected += YOUR_METHOD;', once a detection is made your method will be executed
    /// </summary>
    public static event Action CheaterDetected;

    /// <summary>
    /// Only for internal use
    /// </summary>
    internal static void RaiseCheaterDetected()
    {
        // With no subscribers nothing runs, but the secure getters still throw right after this
        // call.
        if (CheaterDetected != null)
        {
            CheaterDetected();
        }
    }

    public static void Init()
    {
        DetectRandomScripting();
    }

    /// <summary>
    /// For each loaded assembly, finds the first type whose name contains Resolver(192) and has a
    /// public static field named Resolver(209), and assigns Resolver(214) to that field; SetValue
    /// throws ArgumentException if the field cannot hold a string.
    /// </summary>
    private static void DetectRandomScripting()
    {
        var assemblies = AppDomain.CurrentDomain.GetAssemblies();
        for (int i = 0; i < assemblies.Length; i++)
        {
            var assembly = assemblies[i];
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // The types that did load are still scanned; those that failed are null here.
                types = e.Types;
            }

            for (int index = 0; index < types.Length; index++)
            {
                var type = types[index];
                if (type == null) continue;
                if (type.Name.Contains(Resolver(192)))
                {
                    var field = type.GetField(Resolver(209), BindingFlags.Public | BindingFlags.Static);
                    if (field != null)
                    {
                        field.SetValue(null, Resolver(214));
                        // The break leaves only the inner loop, so the scan goes on with the next
                        // assembly and sets at most one field per assembly.
                        break;
                    }
                }
            }
        }
    }

    static Security()
    {
        TypeRegistry.Register(typeof(Security));
        Rng = new Random();
    }
}

/// <summary>
/// Secure Enum drop-in replacement
/// </summary>
/// <typeparam name="T"></typeparam>
public struct SEnum<T> where T : struct
{
    /// <summary>
    /// KS holds the value XORed with K and HS the value XORed with H; both pairs are always
    /// rewritten together, so a change to only one copy makes the decodes disagree.
    /// </summary>
    private uint K;
    private uint H;
    private uint KS;
    private uint HS;

    public SEnum(T startValue)
    {
        // Unboxing to int works only when T is int or an enum with an int underlying type; byte-
        // or long-based enums and other structs throw InvalidCastException.
        SharedStore.Union.AsInt = (int)(object)startValue;
        // Next returns 100000 up to int.MaxValue − 1, so the cast to uint never wraps.
        K = (uint)Security.Rng.Next(100000, int.MaxValue);
        H = (uint)Security.Rng.Next(100000, int.MaxValue);

        // For example, value 5 with K = 100000 gives KS = 100005, and KS ^ K gives back 5.
        KS = SharedStore.Union.AsUInt ^ K;
        HS = SharedStore.Union.AsUInt ^ H;
    }

    public T Value
    {
        get
        {
            // The shared union is static per thread, so threads do not overwrite each other's
            // decoded bits.
            SharedStore.Union.AsUInt = KS ^ K;
            int firstDecode = SharedStore.Union.AsInt;

            SharedStore.Union.AsUInt = HS ^ H;
            int secondDecode = SharedStore.Union.AsInt;

            if (secondDecode == firstDecode)
            {
                // The union still holds the second decode, which equals the first at this point;
                // it is boxed as int and unboxed to T.
                return (T)(object)SharedStore.Union.AsInt;
            }

            Security.RaiseCheaterDetected();
            throw new Exception(ResourceLoader.GetString(233));
        }
        set
        {
            SharedStore.Union.AsInt = (int)(object)value;
            K = (uint)Security.Rng.Next(100000, int.MaxValue);
            H = (uint)Security.Rng.Next(100000, int.MaxValue);

            KS = SharedStore.Union.AsUInt ^ K;
            HS = SharedStore.Union.AsUInt ^ H;
        }
    }
    public static explicit operator T(SEnum<T> secure)
    {
        return secure.Value;
    }

    public static explicit operator SEnum<T>(T val)
    {
        return new SEnum<T>(val);
    }

    public static explicit operator SEnum<T>(int val)
    {
        return new SEnum<T>((T)(object)val);
    }

    public override string ToString()
    {
        // ToString reads Value, so a mismatch raises the event and throws here too.
        return Value.ToString().Trim();
    }
}

/// <summary>
/// Secure float drop-in replacement
/// </summary>
public struct SFloat : IComparable<SFloat>
{
    private uint K;
    private uint H;
    private uint KS;
    private uint HS;

    /// <summary>
    /// Must be assigned before a mismatch occurs; invoking it while null throws
    /// NullReferenceException instead of the intended exception.
    /// </summary>
    [NonSerialized]
    internal static StringDecoder Decoder;

    public SFloat(float startValue)
    {
        SharedStore.Union.AsFloat = startValue;
        K = (uint)Security.Rng.Next(100000, int.MaxValue);
        H = (uint)Security.Rng.Next(100000, int.MaxValue);

        KS = SharedStore.Union.AsUInt ^ K;
        HS = SharedStore.Union.AsUInt ^ H;
    }

    public float Value
    {
        get
        {
            SharedStore.Union.AsUInt = KS ^ K;
            float firstDecode = SharedStore.Union.AsFloat;

            SharedStore.Union.AsUInt = HS ^ H;
            float secondDecode = SharedStore.Union.AsFloat;

            // Bitwise-equal decodes differ by 0; a stored NaN also passes, because NaN − NaN is
            // NaN and NaN > Epsilon is false.
            if (Math.Abs(secondDecode - firstDecode) > float.Epsilon)
            {
                Security.RaiseCheaterDetected();
                throw new Exception(Decoder(253));
            }

            return SharedStore.Union.AsFloat;
        }
        set
        {
            SharedStore.Union.AsFloat = value;

            K = (uint)Security.Rng.Next(100000, int.MaxValue);
            H = (uint)Security.Rng.Next(100000, int.MaxValue);

            KS = SharedStore.Union.AsUInt ^ K;
            HS = SharedStore.Union.AsUInt ^ H;
        }
    }

    public int CompareTo(SFloat other)
    {
        // Each Value read decodes and may throw; differences up to 1e-05 count as equal, so
        // 1.000001 and 1.000005 compare as 0.
        float check = Value - other.Value;
        if (Math.Abs(check) > 1e-05f)
        {
            if (Value > other.Value) return 1;
            return -1;
        }

        return 0;
    }

    public static explicit operator float(SFloat secure)
    {
        return secure.Value;
    }

    public static explicit operator SFloat(float val)
    {
        return new SFloat(val);
    }

    public override string ToString()
    {
        // Invariant culture keeps "." as the decimal point whatever the thread culture is;
        // ToString(format) uses the current culture instead.
        return Value.ToString(System.Globalization.CultureInfo.InvariantCulture).Trim();
    }

    public string ToString(string format)
    {
        return Value.ToString(format);
    }

    static SFloat()
    {
        TypeRegistry.Register(typeof(SFloat));
    }
}

/// <summary>
/// Secure Int drop-in replacement
/// </summary>
public struct SInt : IComparable<SInt>
{
    private uint K;
    private uint H;
    private uint KS;
    private uint HS;

    [NonSerialized]
    internal static StringDecoder Decoder;

    public SInt(int startValue)
    {
        SharedStore.Union.AsInt = startValue;
        // SInt draws H before K and pairs KS with H and HS with K, the reverse of SEnum and
        // SFloat; the getter and setter use this same pairing.
        H = (uint)Security.Rng.Next(100000, int.MaxValue);
        K = (uint)Security.Rng.Next(100000, int.MaxValue);

        KS = SharedStore.Union.AsUInt ^ H;
        HS = SharedStore.Union.AsUInt ^ K;
    }

    public int Value
    {
        get
        {
            SharedStore.Union.AsUInt = KS ^ H;
            int firstDecode = SharedStore.Union.AsInt;

            SharedStore.Union.AsUInt = HS ^ K;
            int secondDecode = SharedStore.Union.AsInt;

            if (secondDecode != firstDecode)
            {
                Security.RaiseCheaterDetected();
                throw new Exception(Decoder(258));
            }
            return SharedStore.Union.AsInt;

        }
        set
        {
            SharedStore.Union.AsInt = value;
            H = (uint)Security.Rng.Next(100000, int.MaxValue);
            K = (uint)Security.Rng.Next(100000, int.MaxValue);

            KS = SharedStore.Union.AsUInt ^ H;
            HS = SharedStore.Union.AsUInt ^ K;
        }
    }

    public static explicit operator int(SInt secure)
    {
        return secure.Value;
    }

    public static explicit operator SInt(int val)
    {
        return new SInt(val);
    }

    public int CompareTo(SInt other)
    {
        // Differences of exactly 0 or 1 are returned as they are; all other values are clamped to
        // 1 or -1. The difference is taken in long, so it cannot overflow.
        long result = (long)Value - other.Value;
        if (result > 1) return 1;
        if (result > -1) return (int)result;
        return -1;
    }

    public override string ToString()
    {
        return Value.ToString(System.Globalization.CultureInfo.InvariantCulture).Trim();
    }

    public string ToString(string format)
    {
        return Value.ToString(format);
    }

    static SInt()
    {
        // Runs once before the first use of SInt, so registration happens before any SInt is
        // created.
        TypeRegistry.Register(typeof(SInt));
    }
}
