/*
 * Adds a string extension that lazily splits text into consecutive chunks of a given length, with
 * the last chunk holding the remainder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class StringExtensions
{
    public static IEnumerable<String> SplitInParts(this String given_string, Int32 part_length)
    {
        // As this is an iterator, these checks throw only when enumeration begins.
        if (given_string == null)
            throw new System.ArgumentNullException("s");
        if (part_length <= 0)
            throw new System.ArgumentException("Part length has to be positive.", "partLength");

        // "abcdefg" with length 3 yields "abc", "def", "g"; an empty string yields nothing.
        for (var i = 0; i < given_string.Length; i += part_length)
            yield return given_string.Substring(i, System.Math.Min(part_length, given_string.Length - i));
    }
}
