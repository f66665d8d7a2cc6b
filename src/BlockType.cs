/// <summary>
/// None is "no colour" and other takes the chapter colour. A colour type t added after them
/// shows themeMaterials[(int)t - 1].
/// </summary>
public enum BlockType { None, other };
