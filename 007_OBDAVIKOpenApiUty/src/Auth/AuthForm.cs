using System.ComponentModel;
using System.Windows.Forms;

namespace OBDAVIK.OpenApiUty.Auth
{
    using System;

    /// <summary>
    /// Modal dialog used as an IAuth provider. It returns a code only when the dialog closes with
    /// OK.
    /// </summary>
    internal class AuthForm : Form, IAuth
    {
        private readonly string _redirecrUri;
        private string _url;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Kept private so every instance gets a redirect URI through the public constructor.
        /// </summary>
        private AuthForm()
        {
            InitializeComponent();
        }
        public AuthForm(String redirecrUri)
            : this()
        {
            _redirecrUri = redirecrUri;
        }

        public string GetAuthCode(string url)
        {
            // The URL is stored before the dialog opens, so it is available while the dialog is
            // shown.
            _url = url;
            // Any result other than OK, including cancel, yields null, whatever AuthCode holds.
            if(DialogResult.OK==ShowDialog())
            {
                return AuthCode;
            }
            else return null;
        }
        public string AuthCode { get; set; }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AuthForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Name = "AuthForm";
            this.Text = "认证";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
