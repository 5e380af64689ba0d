// Stand-in for the maker's AGameUtils library: "rate us" opens the game's store page for rating.
using UnityEngine;

public static class AGameUtils
{
    public const string storePage = "market://details?id=com.example.shooter";

    public static void rateUsLink() => Application.OpenURL(storePage);
}
