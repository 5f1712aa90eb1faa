/*
 * Static setters that take a list of fall spans, a fall count, and a map of fall counters keyed by
 * fruit type.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugWindowFallSpan {
    public static void SetSecFallSpans(List<float> secFallSpans) {
    }
    public static void SetSecFallCount(float secFallCount) {
    }
    public static void SetFallFruitCounters(Dictionary<GameSettings.FruitData.Type, GameManager.FallFruitCounter> fallFruitCounters) {
    }
}
