/*
 * Static helpers: a haversine distance on a sphere of radius 6371 km, and a loose check of email
 * shape.
 */
using System;
using System.Text.RegularExpressions;

public class Utility
{
    private const double EARTH_RADIUS = 6371000; // m

    /// <summary>
    /// Great-circle (haversine) distance in metres between two points given in degrees.
    /// </summary>
    public static double distFrom(double lat1, double lng1, double lat2, double lng2)
    {
        double dLat = ToRadians(lat2 - lat1);
        double dLng = ToRadians(lng2 - lng1);
        double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                   Math.Cos(ToRadians(lat1)) * Math.Cos(ToRadians(lat2)) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
        return EARTH_RADIUS * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
    }

    public static bool IsEmail(string text)
    {
        return Regex.IsMatch(text, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }

    private static double ToRadians(double degrees)
    {
        return degrees * Math.PI / 180;
    }
}
