/// <summary>
/// Indexes SoundManager's clips. The three medal sounds must stay in a row: ResultPanel plays
/// medalDown + i.
/// </summary>
public enum SFX { backhome, clickSFX, magical, medalDown, medalDown2, medalDown3, nextLevel, openGame, popUpClose, popUpOpen, restart, slice, theme, win };
