using System;

/// <summary>
/// The daily reward's countdown.
/// </summary>
public static class RewardScreen
{
    // Minutos que faltan para la recompensa diaria, 0 cuando ya se puede reclamar
    public static int minutos
    {
        get { return Math.Max(0, (int)(SaveGameSystem.getNextDaily() - DateTime.Now).TotalMinutes); }
    }
}
