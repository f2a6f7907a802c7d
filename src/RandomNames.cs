/*
 * Holds a shared table of 35 display names, each an adjective followed by "Fish".
 */
using UnityEngine;

public struct RandomNames
{
    /// <summary>
    /// Valid indices are 0 to 34. The field is neither readonly nor copied, so a write through it
    /// changes the table for every reader.
    /// </summary>
    public static string[] RandomNameArray = new string[] {"Good Fish", "Bright Fish", "Greedy Fish", "Cooing Fish", "Violet Fish",
"Tough Fish", "Lucky Fish", "Deep Fish", "Pale Fish", "Sick Fish", "Exciting Fish", "Plastic Fish", "Various Fish", 
"Wanting Fish", "Cautious Fish", "Industrious Fish", "Spiffy Fish", "Diligent Fish", "Snotty Fish", "Tiny Fish",
"Messy Fish", "Different Fish", "Dry Fish", "Skillful Fish", "Classy Fish", "Foolish Fish", "Reflective Fish",
"Supreme Fish", "Fearful Fish", "Thirsty Fish", "Quiet Fish", "Woozy Fish", "Ill Fish", "Tall Fish", "Happy Fish"};
}
