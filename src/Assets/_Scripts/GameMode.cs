/// <summary>
/// Two game modes, Crane and Drive, held as plain enum values.
/// </summary>
public enum GameMode {
	Crane,
	Drive,
}
