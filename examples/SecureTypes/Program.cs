using System;
using System.Reflection;

SInt gold = new SInt(250);
SFloat speed = new SFloat(3.75f);
SEnum<DayOfWeek> day = new SEnum<DayOfWeek>(DayOfWeek.Friday);
gold.Value += 50;

Console.WriteLine("gold  " + gold + " (read " + (int)gold + ")");
Console.WriteLine("speed " + speed + " (F1: " + speed.ToString("F1") + ")");
Console.WriteLine("day   " + day);
Console.WriteLine("gold.CompareTo(200) = " + gold.CompareTo(new SInt(200)));

// Change one stored copy without its key, as a memory editor would.
Security.CheaterDetected += () => Console.WriteLine("CheaterDetected fired");
// For a struct, FieldInfo.SetValue only reaches a boxed instance, so gold goes through boxed and
// is unboxed back afterwards.
object boxed = gold;
FieldInfo copy = typeof(SInt).GetField("KS", BindingFlags.NonPublic | BindingFlags.Instance);
// XOR with 1 flips the lowest bit, so this copy no longer holds the bits it had.
copy.SetValue(boxed, (uint)copy.GetValue(boxed) ^ 1u);
gold = (SInt)boxed;
try
{
    Console.WriteLine(gold.Value);
}
catch (Exception e)
{
    Console.WriteLine("the read threw " + e.GetType().Name);
}
