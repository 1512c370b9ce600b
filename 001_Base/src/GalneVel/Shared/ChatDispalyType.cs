namespace GalneVel.Shared
{
	public enum ChatDispalyType
	{
		Chat,
		Comments,
		Messages,
		Section
	}
}
