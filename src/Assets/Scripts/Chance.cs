using UnityEngine;

public static class Chance
{
    /// <summary>
    /// Produces a random 'roll', and returns the result of whether is a success based on the parameters:
    /// </summary>
    /// <param name="percentSuccess">The likelihood of the roll succeeding.</param>
    public static bool Roll(float percentSuccess)
    {
        // The roll falls in [float.Epsilon, 100], so 0 never succeeds and 100 or more always does.
        var roll = Random.Range(float.Epsilon, 100f);

        return roll <= percentSuccess;
    }
}
