/*
 * Holds a social radio link's name and URL, set by the constructor and editable afterwards.
 */
namespace AutoRip
{
internal class SocialRadioLink : ISocialRadioLink
{
	public SocialRadioLink(string n, string u)
	{
		name = n;
		url = u;
	}
	
	public virtual string Name { get { return name; } set { name = value; } }
	public virtual string Url { get { return url; } set { url = value; } }
	
	private string name;
	private string url;
}
}
