// Stand-in for java.io.File over the real file system.
using System.IO;
using System.Linq;

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }

		public File(File parent, string child) : this(System.IO.Path.Combine(parent.AbsolutePath, child)) { }

		public string AbsolutePath { get; }

		public string Name => System.IO.Path.GetFileName(AbsolutePath);

		public bool IsDirectory => Directory.Exists(AbsolutePath);

		public bool IsFile => System.IO.File.Exists(AbsolutePath);

		public long Length() => IsFile ? new FileInfo(AbsolutePath).Length : 0;

		public bool Mkdirs()
		{
			if (IsDirectory)
				return false;
			Directory.CreateDirectory(AbsolutePath);
			return true;
		}

		public File[] ListFiles() => IsDirectory ? Directory.GetFileSystemEntries(AbsolutePath).Select(p => new File(p)).ToArray() : null;

		public bool Delete()
		{
			try
			{
				if (IsFile)
					System.IO.File.Delete(AbsolutePath);
				else if (IsDirectory)
					Directory.Delete(AbsolutePath);
				else
					return false;
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}

		/// <summary>
		/// Gives the absolute path; java.io.File gives the path as it was passed.
		/// </summary>
		public override string ToString() => AbsolutePath;
	}
}
