using System.IO;
using System.Runtime.CompilerServices;

namespace HardwareInfo
{
	internal sealed partial class AesFileCipher
	{
		internal sealed partial class EditSession
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SaveToFile(string fileName, bool binary)
			{
				// These absolute values are restored once the file has been written with paths
				// relative to fileName.
				string savedCachePath = this.CachePath;
				string savedDefaultTitle = this.DefaultTitle;
				string savedBody = this.Body;
				string savedFooter = this.Footer;
				string savedNotes = this.Notes;

				this.SourcePath = this.SourcePath.Trim();
				// The trimmed value is saved, so the trim persists after the call; only the
				// relative-path rewrite is undone.
				string savedSourcePath = this.SourcePath;

				// Empty fields are left as they are and are written out empty.
				if (this.CachePath.Length > 0)
				{
					this.CachePath = GetRelativePath(fileName, this.CachePath);
				}
				if (this.DefaultTitle.Length > 0)
				{
					this.DefaultTitle = GetRelativePath(fileName, this.DefaultTitle);
				}
				if (this.Body.Length > 0)
				{
					this.Body = GetRelativePath(fileName, this.Body);
				}
				if (this.Footer.Length > 0)
				{
					this.Footer = GetRelativePath(fileName, this.Footer);
				}
				if (this.SourcePath.Length > 0)
				{
					this.SourcePath = GetRelativePath(fileName, this.SourcePath);
				}
				if (this.Notes.Length > 0)
				{
					this.Notes = GetRelativePath(fileName, this.Notes);
				}

				if (binary)
				{
					byte[] data = SerializeToBytes();
					FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
					stream.Write(data, 0, data.Length);
					stream.Close();
				}
				else
				{
					BuildReport(false, false).Save(fileName);
				}

				this.CachePath = savedCachePath;
				this.DefaultTitle = savedDefaultTitle;
				this.Notes = savedNotes;
				this.SourcePath = savedSourcePath;
				this.Body = savedBody;
				this.Footer = savedFooter;
			}
		}
	}
}
