/*
 * Pins down StorageInfo.GetFullPath: an empty or UNC drive gives null, a bare drive letter gets
 * its trailing backslash, a SubDir with an invalid character such as '|' falls back to the drive
 * root, and otherwise drive and SubDir are joined.
 */
using NetworkCopying.Model;
using System.IO;
using Xunit;

namespace NetworkCopying.Tests
{
    public class StorageInfoTests
    {
        [Theory]
        [InlineData("")]
        [InlineData(@"\\server\share")]
        public void AnEmptyOrInvalidDriveGivesNull(string drive)
        {
            Assert.Null(new StorageInfo { Drive = drive, SubDir = "Backup" }.GetFullPath());
        }

        [Fact]
        public void ADriveWithoutBackslashGetsOneAndAnInvalidSubDirGivesTheRoot()
        {
            Assert.Equal(@"D:\", new StorageInfo { Drive = "D:" }.GetFullPath());
            Assert.Equal(@"D:\", new StorageInfo { Drive = "D:", SubDir = "a|b" }.GetFullPath());
        }

        [Fact]
        public void DriveAndSubDirAreJoined()
        {
            Assert.Equal(Path.Combine(@"D:\", "Backup"), new StorageInfo { Drive = "D:", SubDir = "Backup" }.GetFullPath());
        }
    }
}
