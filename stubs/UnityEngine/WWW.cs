// Stand-in for UnityEngine.WWW: no network. A "file://" URL of an existing file is done at once with no error
// (its texture a blank placeholder); anything else is done at once with an error. Yielding it waits a frame.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public WWW(string url)
		{
			string path = url != null && url.StartsWith("file://", StringComparison.Ordinal) ? url.Substring(7) : null;
			if (path == null || !File.Exists(path)) error = "Couldn't open " + url + " (no network or file in the stand-in)";
		}

		/// <summary>
		/// Always true; Unity's WWW may take frames.
		/// </summary>
		public bool isDone { get { return true; } }
		public string error { get; private set; }
		public Texture2D texture { get { return new Texture2D(); } }

		// Holds no native buffers to free in the stand-in.
		public void Dispose() { }
	}
}
