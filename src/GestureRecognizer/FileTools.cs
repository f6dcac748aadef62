/*
 * Thin wrappers over System.IO.File for reading, writing and checking text files by path;
 * exceptions from File pass through unchanged.
 */
using System.IO;

namespace GestureRecognizer {
	public static class FileTools {
		public static string Read (string path) {
			return File.ReadAllText(path);
		}
		
		public static void Write (string path, string contents) {
			File.WriteAllText(path, contents);
		}
		
		public static bool Exists (string path) {
			return File.Exists(path);
		}
	}
}
