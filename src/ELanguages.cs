/// <summary>
/// The languages of the game. The member names are the language codes used in file names and links.
/// </summary>
public enum ELanguages {
	en,
	de
}
