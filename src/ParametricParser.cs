using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

// Reads the points a zap rig's object names hold: numbers in fours (x, y, z, w), any separators.
public class ParametricParser {
    static readonly Regex kNumber = new Regex(@"[-+]?\d*\.?\d+(?:[eE][-+]?\d+)?");

    public Vector4[] ParsePoints(string text) {
        MatchCollection numbers = kNumber.Matches(text);
        if (numbers.Count % 4 != 0) {
            throw new FormatException("Points come in fours: " + text);
        }
        Vector4[] points = new Vector4[numbers.Count / 4];
        for (int i = 0; i < points.Length; i++) {
            points[i] = new Vector4(Parse(numbers[4 * i]), Parse(numbers[4 * i + 1]), Parse(numbers[4 * i + 2]), Parse(numbers[4 * i + 3]));
        }
        return points;
    }

    static float Parse(Match m) {
        return float.Parse(m.Value, CultureInfo.InvariantCulture);
    }
}
