/// <summary>
/// Animal kinds; Scene gives a bot the kind whose name its own name contains.
/// </summary>
public enum NPCType {
    Deer,
    Fox,
    Bear,
    Horse,
    Wolf
}
