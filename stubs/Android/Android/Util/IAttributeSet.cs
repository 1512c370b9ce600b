// Stand-in for Android's IAttributeSet: the attributes of one layout element.
namespace Android.Util
{
	public interface IAttributeSet
	{
		string GetAttributeValue(string namespaceURI, string name);
	}
}
