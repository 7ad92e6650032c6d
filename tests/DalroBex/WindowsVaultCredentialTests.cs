using System;
using System.IO;
using System.Linq;
using DalroBex;
using Xunit;

namespace Tests.DalroBex
{
    [Collection("win32 credentials")]
    public class WindowsVaultCredentialTests : IDisposable
    {
        readonly string store = Path.Combine(Path.GetTempPath(), "vault-" + Path.GetRandomFileName());

        public WindowsVaultCredentialTests()
        {
            Environment.SetEnvironmentVariable("WIN32_CREDENTIALS", store);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WIN32_CREDENTIALS", null);
            File.Delete(store);
        }

        static WindowsVaultCredential Credential(string target, string password) =>
            new WindowsVaultCredential { Target = target, Username = "user of " + target, PasswordSecure = password, Description = "for tests" };

        [Fact]
        public void StoredCredentialsAreLoadedByFilterAndDeletedOneByOne()
        {
            WindowsVaultCredentials.Create(Credential("JalteTor:cloud", "first secret"));
            WindowsVaultCredentials.Create(Credential("JalteTor:camera", "second secret"));
            WindowsVaultCredentials.Create(Credential("Other:mail", "third secret"));

            var loaded = WindowsVaultCredentials.WindowsCredentialsLoadExisting("jaltetor:*").OrderBy(c => c.Target).ToList();
            Assert.Equal(new[] { "JalteTor:camera", "JalteTor:cloud" }, loaded.Select(c => c.Target));
            Assert.Equal("second secret", loaded[0].PasswordSecure);
            Assert.Equal("user of JalteTor:camera", loaded[0].Username);
            Assert.Equal(PersistanceType.LocalComputer, loaded[0].PersistanceType);
            Assert.True((DateTime.UtcNow - loaded[0].LastWriteTimeUtc).TotalMinutes < 5);

            Assert.True(WindowsVaultCredentials.Delete(loaded[1]));
            Assert.False(WindowsVaultCredentials.Exist("JalteTor:cloud"));
            Assert.True(WindowsVaultCredentials.Exist("JalteTor:camera"));
            Assert.Null(WindowsVaultCredentials.WindowsCredentialsLoadExisting("JalteTor:cloud"));
            Assert.False(WindowsVaultCredentials.Delete(loaded[1]));
        }

        [Fact]
        public void APasswordLongerThanTheLimitIsRefusedAndNotStored()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => WindowsVaultCredentials.Create(Credential("JalteTor:long", new string('x', 513))));
            Assert.False(WindowsVaultCredentials.Exist("JalteTor:long"));

            WindowsVaultCredentials.Create(Credential("JalteTor:long", new string('x', 512)));
            Assert.Equal(512, WindowsVaultCredentials.WindowsCredentialsLoadExisting("JalteTor:long").Single().PasswordSecure.Length);
        }
    }
}
