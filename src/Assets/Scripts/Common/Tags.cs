/*
 * String constants for Unity GameObject tags, so every comparison uses one spelling; each value
 * must match a tag defined in the project.
 */
using UnityEngine;

public static class Tags
{
    public const string Player = "Player";
    public const string Enemy = "Enemy";
    public const string Brick = "Brick";
    public const string Ball = "Ball";
    public const string Powerup = "Powerup";
    public const string Bottom = "Bottom";
    public const string Overlay = "Overlay";
}
