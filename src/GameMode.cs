/// <summary>
/// The value indexes the per-mode arrays (data, titles, holders, selected level buttons).
/// </summary>
public enum GameMode { normal, hardest, challenge };
