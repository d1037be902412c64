/*
 * Drives the wizard through its console with the Manual reason, giving the open panel its file
 * paths as one line joined by semicolons, then checks the printed screens. Each test owns a Wizard
 * whose folder holds the files and is deleted on disposal.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>Attaching files at the open panel (12 is Open); item N's remove button is 16 + 3N.</summary>
	public class AttachmentTests
	{
		[Fact]
		public void AttachAndRemove_ListsEachFileAndEachButtonRemovesItsOwn()
		{
			using (var wizard = new Wizard())
			{
				var files = new[] { "a.txt", "b.txt", "c.txt" }.Select(name => Path.Combine(wizard.Folder, name)).ToArray();
				files.ToList().ForEach(file => File.WriteAllText(file, "x"));
				// By 16 + 3N, item 0's remove button is 19 and item 1's is 22. The first click 22
				// removes b.txt, which moves c.txt up into 21 and its button into 22, so the
				// second click 22 removes c.txt and leaves only a.txt.
				wizard.Run("Manual", "click 12", string.Join(";", files), "click 22", "click 22");

				Assert.Contains("17 AttachmentLayout\n18 NSTextField: a.txt\n19 AttachmentButton: RemoveFile.png\n20 AttachmentLayout\n21 NSTextField: b.txt\n22 AttachmentButton: RemoveFile.png\n23 AttachmentLayout\n24 NSTextField: c.txt", wizard.Screen);
				Assert.Contains("20 AttachmentLayout\n21 NSTextField: c.txt\n", wizard.Screen);
				Assert.EndsWith("17 AttachmentLayout\n18 NSTextField: a.txt\n19 AttachmentButton: RemoveFile.png\n", wizard.LastScreen);
			}
		}

		[Theory]
		[InlineData(6, 0, true)]
		[InlineData(1, 21, true)]
		[InlineData(0, 0, false)]
		public void Attach_RefusesMoreThanFiveFilesOrTwentyMegabytes(int fileCount, int folderMegabytes, bool refused)
		{
			using (var wizard = new Wizard())
			{
				var paths = Enumerable.Range(0, fileCount).Select(i => Path.Combine(wizard.Folder, i + ".txt")).ToList();
				paths.ForEach(path => File.WriteAllText(path, "x"));
				if (folderMegabytes > 0)
				{
					var folder = Directory.CreateDirectory(Path.Combine(wizard.Folder, "logs", "inner"));
					using (var big = File.Create(Path.Combine(folder.FullName, "big.log")))
					{
						// SetLength makes the file the given size without writing its bytes; 21
						// megabytes is above the twenty named by the test.
						big.SetLength(folderMegabytes * 1024L * 1024L);
					}
					// The parent folder, logs, is attached instead of the file, so the big file is
					// only reached through the nested inner folder.
					paths.Add(Path.GetDirectoryName(folder.FullName));
				}
				// The trailing 1 answers the alert's first button when one is shown.
				wizard.Run("Manual", "click 12", string.Join(";", paths), "1");

				Assert.Equal(refused, wizard.Screen.Contains("[alert] Too many files"));
				// Neither case lists an attachment: a refused batch adds no file, and with no
				// files the line given to the open panel is empty.
				Assert.DoesNotContain("AttachmentLayout", wizard.Screen);
			}
		}
	}
}
