// The game's own answer slots for the word game; MadLibs keeps one answer per member, saved by name.
public enum eMadLibs
{
	Name,
	Adjective,
	Noun,
	Verb,
	Place
}
