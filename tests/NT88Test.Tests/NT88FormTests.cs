/*
 * Tests drive the form as a user would: they type into text boxes and click buttons found by name,
 * then compare the last line the form wrote to listBox1 with the expected message and error code.
 * The identify code, hardware serial and password come from the NT88_IDENTIFY, NT88_HARDWARE_ID
 * and NT88_PASSWORD environment variables. xUnit builds a new instance for each test, so every
 * test gets its own shown form, which is disposed afterwards. A key must be found before reading
 * its serial or logging in.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace NT88Test.Tests
{
    /// <summary>
    /// Drives the form as a user does, against the key that make test plugs in.
    /// </summary>
    public class NT88FormTests : IDisposable
    {
        readonly NT88Form form = new NT88Form();

        public NT88FormTests()
        {
            // PerformClick only raises Click when the button can be selected, and that requires
            // the form to be visible.
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>
        /// Types text into the named text box.
        /// </summary>
        void Type(string box, string text)
        {
            // Searches nested controls too and takes the first match. An unknown name throws
            // instead of returning null.
            form.Controls.Find(box, true)[0].Text = text;
        }

        /// <summary>
        /// Clicks the named button and returns the line it added to the list.
        /// </summary>
        string Click(string button)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
            ListBox list = (ListBox)form.Controls.Find("listBox1", true)[0];
            // If the click added no line and the list is empty, Count - 1 is -1 and this throws.
            return (string)list.Items[list.Items.Count - 1];
        }

        /// <summary>
        /// Finds the plugged-in key and logs in with the password typed.
        /// </summary>
        string FindAndLogin(string password)
        {
            Type("textNTCode", Environment.GetEnvironmentVariable("NT88_IDENTIFY"));
            Assert.Equal("查询到加密锁", Click("btnFindFirst"));
            Type("textNTpassword", password);
            return Click("btnNTLogin");
        }

        [Fact]
        public void FindFirstMatchesOnlyTheKeysIdentifyCode()
        {
            Type("textNTCode", Environment.GetEnvironmentVariable("NT88_IDENTIFY"));
            Assert.Equal("查询到加密锁", Click("btnFindFirst"));
            // A code other than the key's, including an empty one, fails with 1.
            Type("textNTCode", "FEDCBA0987654321");
            Assert.Equal("加密锁错误码为:1", Click("btnFindFirst"));
            Type("textNTCode", "");
            Assert.Equal("加密锁错误码为:1", Click("btnFindFirst"));
            // Error 2 here shows that the failed find left no key selected.
            Assert.Equal("获取硬件序列号失败 错误码:2", Click("btnNTGetHardwareID"));
        }

        [Fact]
        public void GetHardwareIDShowsTheKeysSerial()
        {
            Type("textNTCode", Environment.GetEnvironmentVariable("NT88_IDENTIFY"));
            Click("btnFindFirst");
            Assert.Equal("获取硬件序列号成功", Click("btnNTGetHardwareID"));
            Assert.Equal(Environment.GetEnvironmentVariable("NT88_HARDWARE_ID"), form.Controls.Find("textID", true)[0].Text);
        }

        [Fact]
        public void LoginTakesOnlyTheKeysPassword()
        {
            // Each call to FindAndLogin finds the key again before logging in.
            Assert.Equal("登录加密锁失败，错误码为:3", FindAndLogin("wrong password"));
            Assert.Equal("登录加密锁成功", FindAndLogin(Environment.GetEnvironmentVariable("NT88_PASSWORD")));
        }

        [Fact]
        public void WriteThenReadGivesTheTextBack()
        {
            FindAndLogin(Environment.GetEnvironmentVariable("NT88_PASSWORD"));
            Type("textread", "hello key");
            // StartsWith is used because the text is followed by NUL padding up to the buffer's
            // length.
            Assert.StartsWith("写入数据成功写入数据为：hello key\0", Click("btnNTWrite"));
            Assert.StartsWith("读取数据成功数据为：hello key\0", Click("btnNTRead"));
        }

        [Fact]
        public void DataAreaNeedsALogin()
        {
            FindAndLogin("wrong password");
            // Error 4 comes both after a failed login and after a logout.
            Assert.Equal("读取数据失败，错误码:4", Click("btnNTRead"));
            FindAndLogin(Environment.GetEnvironmentVariable("NT88_PASSWORD"));
            Assert.Equal("登出加密锁成功", Click("btnNTLogout"));
            Assert.Equal("读取数据失败，错误码:4", Click("btnNTRead"));
            Assert.Equal("写入数据失败，错误码:4", Click("btnNTWrite"));
        }

        [Fact]
        public void CheckLicenseIsRefused()
        {
            FindAndLogin(Environment.GetEnvironmentVariable("NT88_PASSWORD"));
            Assert.Equal("许可证验证失败，错误码:8", Click("btnCheckLicense"));
        }

        [Fact]
        public void EncryptThenDecryptGivesTheTextBack()
        {
            FindAndLogin(Environment.GetEnvironmentVariable("NT88_PASSWORD"));
            string encrypted = Click("btn3DESEncrypt");
            Assert.StartsWith("数据加密成功，加密后数据为：", encrypted);
            Assert.DoesNotContain("NT88TEST", encrypted);
            // Decrypting gives 32 characters: 16 of text, 5 spaces and 11 NULs.
            Assert.Equal("数据解密成功，解密后数据为：NT88TESTNT88TEST     " + new string('\0', 11), Click("btn3DESDecrypt"));
        }
    }
}
