/// <summary>
/// Each locale's text table is the Resources text file of the same name, e.g. EN_US.
/// </summary>
public enum Locale
{
	EN_US
}
