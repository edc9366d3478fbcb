/*
 * A WinForms test panel for a hardware dongle: each button calls one NT88API function with values
 * from the text boxes or fixed values, and logs the outcome to listBox1. Every handler stores the
 * call's return in the shared Rtn field, treats 0 as success, and on any other value logs it as an
 * error code and stops. The 3DES encrypt and decrypt handlers share the iv and pBuffer fields, so
 * decrypt works on whatever encrypt last left there. On first use the order on screen is find, get
 * ID, log in, then write or read.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

namespace NT88Test
{
	public class NT88Form : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnNTRead;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button btnNTWrite;
		private System.Windows.Forms.Button btnNTGetHardwareID;
		private System.Windows.Forms.Button btnNTLogin;
		private System.Windows.Forms.Button btnNTLogout;
		private System.Windows.Forms.Button btnFindFirst;
		internal System.Windows.Forms.Label Label4;
		private System.Windows.Forms.TextBox textID;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textNTpassword;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textNTCode;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button btn3DESEncrypt;
		private System.Windows.Forms.Button btnCheckLicense;
		private System.Windows.Forms.Button btn3DESDecrypt;
		private System.Windows.Forms.TextBox textread;
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// components stays null here, since nothing in InitializeComponent assigns it, so only
			// the base class disposes the controls.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
		private void InitializeComponent()
		{
			this.btnNTRead = new System.Windows.Forms.Button();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.btnNTWrite = new System.Windows.Forms.Button();
			this.btnNTGetHardwareID = new System.Windows.Forms.Button();
			this.btnNTLogin = new System.Windows.Forms.Button();
			this.btnNTLogout = new System.Windows.Forms.Button();
			this.btnFindFirst = new System.Windows.Forms.Button();
			this.Label4 = new System.Windows.Forms.Label();
			this.textID = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textread = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textNTpassword = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textNTCode = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.btnCheckLicense = new System.Windows.Forms.Button();
			this.btn3DESDecrypt = new System.Windows.Forms.Button();
			this.btn3DESEncrypt = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnNTRead
			// 
			this.btnNTRead.Location = new System.Drawing.Point(340, 210);
			this.btnNTRead.Name = "btnNTRead";
			this.btnNTRead.Size = new System.Drawing.Size(99, 23);
			this.btnNTRead.TabIndex = 33;
			this.btnNTRead.Text = "存储区读取";
			this.btnNTRead.UseVisualStyleBackColor = true;
			this.btnNTRead.Click += new System.EventHandler(this.btnNTRead_Click);
			// 
			// listBox1
			// 
			this.listBox1.FormattingEnabled = true;
			this.listBox1.ItemHeight = 12;
			this.listBox1.Location = new System.Drawing.Point(14, 10);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(372, 364);
			this.listBox1.TabIndex = 38;
			// 
			// btnNTWrite
			// 
			this.btnNTWrite.Location = new System.Drawing.Point(340, 169);
			this.btnNTWrite.Name = "btnNTWrite";
			this.btnNTWrite.Size = new System.Drawing.Size(99, 23);
			this.btnNTWrite.TabIndex = 33;
			this.btnNTWrite.Text = "存储区写入";
			this.btnNTWrite.UseVisualStyleBackColor = true;
			this.btnNTWrite.Click += new System.EventHandler(this.btnNTWrite_Click);
			// 
			// btnNTGetHardwareID
			// 
			this.btnNTGetHardwareID.Location = new System.Drawing.Point(340, 80);
			this.btnNTGetHardwareID.Name = "btnNTGetHardwareID";
			this.btnNTGetHardwareID.Size = new System.Drawing.Size(99, 23);
			this.btnNTGetHardwareID.TabIndex = 33;
			this.btnNTGetHardwareID.Text = "获取硬件序列号";
			this.btnNTGetHardwareID.UseVisualStyleBackColor = true;
			this.btnNTGetHardwareID.Click += new System.EventHandler(this.btnNTGetHardwareID_Click);
			// 
			// btnNTLogin
			// 
			this.btnNTLogin.Location = new System.Drawing.Point(340, 118);
			this.btnNTLogin.Name = "btnNTLogin";
			this.btnNTLogin.Size = new System.Drawing.Size(99, 23);
			this.btnNTLogin.TabIndex = 33;
			this.btnNTLogin.Text = "登录";
			this.btnNTLogin.UseVisualStyleBackColor = true;
			this.btnNTLogin.Click += new System.EventHandler(this.btnNTLogin_Click);
			// 
			// btnNTLogout
			// 
			this.btnNTLogout.Location = new System.Drawing.Point(752, 383);
			this.btnNTLogout.Name = "btnNTLogout";
			this.btnNTLogout.Size = new System.Drawing.Size(99, 23);
			this.btnNTLogout.TabIndex = 40;
			this.btnNTLogout.Text = "登出";
			this.btnNTLogout.UseVisualStyleBackColor = true;
			this.btnNTLogout.Click += new System.EventHandler(this.btnNTLogout_Click);
			// 
			// btnFindFirst
			// 
			this.btnFindFirst.Location = new System.Drawing.Point(340, 34);
			this.btnFindFirst.Name = "btnFindFirst";
			this.btnFindFirst.Size = new System.Drawing.Size(99, 23);
			this.btnFindFirst.TabIndex = 27;
			this.btnFindFirst.Text = "查找";
			this.btnFindFirst.UseVisualStyleBackColor = true;
			this.btnFindFirst.Click += new System.EventHandler(this.btnFindFirst_Click);
			// 
			// Label4
			// 
			this.Label4.Location = new System.Drawing.Point(80, 210);
			this.Label4.Name = "Label4";
			this.Label4.Size = new System.Drawing.Size(220, 43);
			this.Label4.TabIndex = 26;
			this.Label4.Text = "    存储数据读写测试！默认写入为64个F，字节读写位置从0开始，字节操作长度为64，如需修改请修改代码";
			// 
			// textID
			// 
			this.textID.Location = new System.Drawing.Point(89, 77);
			this.textID.MaxLength = 32;
			this.textID.Name = "textID";
			this.textID.Size = new System.Drawing.Size(231, 21);
			this.textID.TabIndex = 24;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.textread);
			this.groupBox1.Controls.Add(this.btnNTRead);
			this.groupBox1.Controls.Add(this.btnNTWrite);
			this.groupBox1.Controls.Add(this.btnNTGetHardwareID);
			this.groupBox1.Controls.Add(this.btnNTLogin);
			this.groupBox1.Controls.Add(this.btnFindFirst);
			this.groupBox1.Controls.Add(this.Label4);
			this.groupBox1.Controls.Add(this.textID);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.textNTpassword);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.textNTCode);
			this.groupBox1.Location = new System.Drawing.Point(403, 10);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(445, 256);
			this.groupBox1.TabIndex = 39;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "加密锁测试";
			// 
			// textread
			// 
			this.textread.Location = new System.Drawing.Point(82, 169);
			this.textread.MaxLength = 32;
			this.textread.Name = "textread";
			this.textread.Size = new System.Drawing.Size(238, 21);
			this.textread.TabIndex = 34;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 12);
			this.label2.TabIndex = 23;
			this.label2.Text = "硬件序列号";
			// 
			// textNTpassword
			// 
			this.textNTpassword.Location = new System.Drawing.Point(89, 118);
			this.textNTpassword.MaxLength = 32;
			this.textNTpassword.Name = "textNTpassword";
			this.textNTpassword.Size = new System.Drawing.Size(231, 21);
			this.textNTpassword.TabIndex = 21;
			this.textNTpassword.Text = "YOUR_KEY_LOGIN_PASSWORD";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 123);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(53, 12);
			this.label3.TabIndex = 20;
			this.label3.Text = "登录密码";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 39);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(77, 12);
			this.label1.TabIndex = 18;
			this.label1.Text = "加密锁识别码";
			// 
			// textNTCode
			// 
			this.textNTCode.Location = new System.Drawing.Point(89, 36);
			this.textNTCode.MaxLength = 32;
			this.textNTCode.Name = "textNTCode";
			this.textNTCode.Size = new System.Drawing.Size(231, 21);
			this.textNTCode.TabIndex = 19;
			this.textNTCode.Text = "1234567890ABCDEF";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.btnCheckLicense);
			this.groupBox2.Controls.Add(this.btn3DESDecrypt);
			this.groupBox2.Controls.Add(this.btn3DESEncrypt);
			this.groupBox2.Location = new System.Drawing.Point(403, 277);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(448, 100);
			this.groupBox2.TabIndex = 41;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "加密算法验证";
			// 
			// btnCheckLicense
			// 
			this.btnCheckLicense.Location = new System.Drawing.Point(225, 39);
			this.btnCheckLicense.Name = "btnCheckLicense";
			this.btnCheckLicense.Size = new System.Drawing.Size(75, 23);
			this.btnCheckLicense.TabIndex = 2;
			this.btnCheckLicense.Text = "许可证验证";
			this.btnCheckLicense.UseVisualStyleBackColor = true;
			this.btnCheckLicense.Click += new System.EventHandler(this.btnCheckLicense_Click);
			// 
			// btn3DESDecrypt
			// 
			this.btn3DESDecrypt.Location = new System.Drawing.Point(112, 39);
			this.btn3DESDecrypt.Name = "btn3DESDecrypt";
			this.btn3DESDecrypt.Size = new System.Drawing.Size(75, 23);
			this.btn3DESDecrypt.TabIndex = 1;
			this.btn3DESDecrypt.Text = "3DES解密";
			this.btn3DESDecrypt.UseVisualStyleBackColor = true;
			this.btn3DESDecrypt.Click += new System.EventHandler(this.btn3DESDecrypt_Click);
			// 
			// btn3DESEncrypt
			// 
			this.btn3DESEncrypt.Location = new System.Drawing.Point(8, 39);
			this.btn3DESEncrypt.Name = "btn3DESEncrypt";
			this.btn3DESEncrypt.Size = new System.Drawing.Size(75, 23);
			this.btn3DESEncrypt.TabIndex = 0;
			this.btn3DESEncrypt.Text = "3DES加密";
			this.btn3DESEncrypt.UseVisualStyleBackColor = true;
			this.btn3DESEncrypt.Click += new System.EventHandler(this.btn3DESEncrypt_Click);
			// 
			// NT88Form
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(863, 418);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.btnNTLogout);
			this.Controls.Add(this.groupBox1);
			this.Name = "NT88Form";
			this.Text = "NT88Demo";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        private System.ComponentModel.IContainer components = null;

        //加密锁变量定义
        int Rtn = 1;

        /// <summary>
        /// Its gb2312 bytes become the 8-byte IV on each encrypt; "hello NT" is 8 ASCII characters.
        /// </summary>
        string str1 = "hello NT";
        /// <summary>
        /// Encrypt's plaintext: 16 letters plus 5 spaces, 21 bytes, which are zero-padded to 32
        /// before the call.
        /// </summary>
        string str2 = "NT88TESTNT88TEST     ";
        /// <summary>
        /// Zero-filled until the first encrypt, so decrypting first uses this IV and the zero
        /// buffer below.
        /// </summary>
        byte[] iv = new byte[8];
        /// <summary>
        /// Holds the 32-byte block shared by encrypt and decrypt; each call's result is read back
        /// from it.
        /// </summary>
        byte[] pBuffer = new byte[32];


        public NT88Form()
        {
            // Builds all the controls and wires every button's Click handler before the form is
            // shown.
            InitializeComponent();
        }

        private void btnFindFirst_Click(object sender, System.EventArgs e)
        {
            string szIdentify = textNTCode.Text;

            // The identify code comes straight from textNTCode, whose MaxLength caps it at 32
            // characters.
            Rtn = NT88API.NTFindFirst(szIdentify);
            if (Rtn != 0)
            {
                listBox1.Items.Add("加密锁错误码为:" + Rtn.ToString());
                return;
            }
            else
            {
                listBox1.Items.Add("查询到加密锁");
            }
        }

        /// <summary>
        /// NTGetHardwareID
        /// </summary>
        private void btnNTGetHardwareID_Click(object sender, System.EventArgs e)
        {
            // The capacity of 32 matches textID's MaxLength, and the ID is copied there only on
            // success.
            StringBuilder cHardwareID = new StringBuilder(32);
            Rtn = NT88API.NTGetHardwareID(cHardwareID);
            if(Rtn != 0)
            {
                listBox1.Items.Add("获取硬件序列号失败 错误码:" + Rtn.ToString());
                return;
            }
            else
            {
                listBox1.Items.Add("获取硬件序列号成功");
                textID.Text = cHardwareID.ToString();
            }
        }

        /// <summary>
        /// NTLogin
        /// </summary>
        private void btnNTLogin_Click(object sender, System.EventArgs e)
        {
            string szKeyPassword = textNTpassword.Text;
            // The password is passed exactly as typed, with no trimming.
            Rtn = NT88API.NTLogin(szKeyPassword);
            if(Rtn != 0)
            {
                listBox1.Items.Add("登录加密锁失败，错误码为:" + Rtn.ToString());
                return;
            }
            else
            {
                listBox1.Items.Add("登录加密锁成功");
            }

        }

        /// <summary>
        /// NTWrite
        /// </summary>
        private void btnNTWrite_Click(object sender, System.EventArgs e)
        {
            // Writes 32 bytes at offset 0. The text is encoded as gb2312 and truncated or
            // zero-padded to fit: "abc" gives 3 bytes plus 29 zeros, and 32 Chinese characters
            // give 64 bytes, cut to 32.
            int offset = 0;
            int nDataLen = 32;
            byte[] pWritebuffer = new byte[nDataLen];
            byte[] textBytes = System.Text.Encoding.GetEncoding("gb2312").GetBytes(textread.Text);
            Array.Copy(textBytes, pWritebuffer, Math.Min(textBytes.Length, pWritebuffer.Length));
            Rtn = NT88API.NTWrite(offset, nDataLen, pWritebuffer);
            if(Rtn!=0)
            {
                listBox1.Items.Add("写入数据失败，错误码:" + Rtn.ToString());
                return;
            }
            else
            {
                // The zero padding shows up as trailing NUL characters in the logged text.
                listBox1.Items.Add("写入数据成功写入数据为：" + System.Text.Encoding.Default.GetString(pWritebuffer));
            }
        }

        /// <summary>
        /// NTRead
        /// </summary>
        private void btnNTRead_Click(object sender, System.EventArgs e)
        {
            int offset = 0;
            int nDataLen = 32;
            byte[] pReadbuffer = new byte[nDataLen];
            // Reads the same 32 bytes at offset 0 that the write handler fills, and shows them in
            // the log.
            Rtn = NT88API.NTRead(offset, nDataLen, pReadbuffer);
            if (Rtn != 0)
            {
                listBox1.Items.Add("读取数据失败，错误码:" + Rtn.ToString());
                return;
            }
            else
            {
                listBox1.Items.Add("读取数据成功数据为：" + System.Text.Encoding.Default.GetString(pReadbuffer));
            }
        }

        private void btn3DESEncrypt_Click(object sender, System.EventArgs e)
        {
            int nLength = 32;
            // Reassigning iv and pBuffer here replaces the shared arrays, so a later decrypt uses
            // exactly this IV and this buffer.
            iv = System.Text.Encoding.GetEncoding("gb2312").GetBytes(str1);
            pBuffer = System.Text.Encoding.GetEncoding("gb2312").GetBytes(str2);
            // Array.Resize pads with zero bytes: 21 plaintext bytes become 32, the length passed
            // on the next line.
            Array.Resize(ref pBuffer, nLength);
           
            Rtn = NT88API.NT3DESCBCEncrypt(iv, pBuffer, nLength);
            if (Rtn != 0)
            {
                listBox1.Items.Add("数据加密失败，错误码:" + Rtn.ToString());
                return;
            }
            else
            {
                listBox1.Items.Add("数据加密成功，加密后数据为：" + System.Text.Encoding.Default.GetString(pBuffer));
            }

        }

        private void btn3DESDecrypt_Click(object sender, System.EventArgs e)
        {
            int nLength = 32;
           
            // There is no reset between calls, so a second decrypt without a new encrypt works on
            // data that was already decrypted.
            Rtn = NT88API.NT3DESCBCDecrypt(iv, pBuffer, nLength);
            if (Rtn != 0)
            {
                listBox1.Items.Add("数据解密失败，错误码:" + Rtn.ToString());
                return;
            }
            else
            {
                listBox1.Items.Add("数据解密成功，解密后数据为：" + System.Text.Encoding.Default.GetString(pBuffer));
            }

        }

        private void btnCheckLicense_Click(object sender, System.EventArgs e)
        {
            // The literal is above int.MaxValue, so unchecked keeps its bit pattern as a negative
            // int rather than failing to compile.
            int nLicense = unchecked((int)0xd755bf29);
            Rtn = NT88API.NTCheckLicense(nLicense);
            if (Rtn != 0)
            {
                listBox1.Items.Add("许可证验证失败，错误码:" + Rtn.ToString());
                return;
            }
            else
            {
                listBox1.Items.Add("许可证验证成功");
            }
        }

        /// <summary>
        /// NT登出
        /// </summary>
        private void btnNTLogout_Click(object sender, System.EventArgs e)
        {
            // This is the only button outside both group boxes, and it reports failure the same
            // way as the others.
            Rtn = NT88API.NTLogout();
            if (Rtn != 0)
            {
                listBox1.Items.Add("登出加密锁失败，错误码:" + Rtn.ToString());
                return;
            }
            else
            {
                listBox1.Items.Add("登出加密锁成功");
            }
        }


    }
}
