/// <summary>
/// Units for distances: pixels, inches or centimeters, numbered 0 to 2.
/// </summary>
public enum DistanceUnit
{
    Pixels = 0,
    Inches = 1,
    Centimeters = 2
}
