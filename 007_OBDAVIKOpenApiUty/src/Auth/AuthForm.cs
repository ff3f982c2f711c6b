/*
 * Shows a modal dialog that fetches an authorization page over HTTP itself and rebuilds it from
 * native controls, implementing IAuth. GetAuthCode stores the URL and opens the dialog, and
 * OnShown makes the first GET. ShowPage parses the first form with regular expressions into
 * _action, _method, _hiddenFields and text boxes on fieldsPanel. submitButton_Click encodes those
 * fields into the next request. Navigate follows redirects by hand until one starts with the
 * redirect URI; that URI's code query value becomes AuthCode and the dialog closes with OK, while
 * any error only changes messageLabel.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;

namespace OBDAVIK.OpenApiUty.Auth
{
    using System;

    /// <summary>
    /// The dialog returns OK only from Navigate, when a redirect reaches _redirecrUri; the cancel
    /// button or closing the window gives Cancel.
    /// </summary>
    internal class AuthForm : Form, IAuth
    {
        /// <summary>
        /// Prefix that ends the flow; each redirect target is compared with it, ignoring case.
        /// </summary>
        private readonly string _redirecrUri;
        /// <summary>
        /// Must be set before ShowDialog, because OnShown reads it for the first request.
        /// </summary>
        private string _url;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Reached only through the public constructor's this() chain, so every instance has its
        /// designer controls before _redirecrUri is stored.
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

        /// <summary>
        /// Blocks until the dialog closes and returns null on anything but OK; on OK the result can
        /// still be null if the redirect carried no code.
        /// </summary>
        public string GetAuthCode(string url)
        {
            _url = url;
            if(DialogResult.OK==ShowDialog())
            {
                return AuthCode;
            }
            else return null;
        }
        /// <summary>
        /// GetAuthCode never clears this, so after a cancelled run it keeps any earlier value.
        /// </summary>
        public string AuthCode { get; set; }

        // The authorization page is fetched by the dialog itself: each of its form's fields gets a
        // box here, the submit button posts them, and a redirect to the redirect URI ends the
        // dialog with the code it carries.
        private string _action;
        /// <summary>
        /// Upper-cased method of the current page's form; submitButton_Click sends a body only when
        /// it equals POST.
        /// </summary>
        private string _method;
        /// <summary>
        /// Hidden inputs of the current page, resent unchanged on submit and cleared for each new
        /// page.
        /// </summary>
        private readonly NameValueCollection _hiddenFields = new NameValueCollection();

        protected override void OnShown(EventArgs e)
        {
            // Runs on the UI thread, so the window does not respond until this request ends or
            // hits its 10-second timeout.
            Navigate(_url, "GET", null);
            base.OnShown(e);
        }

        private void Navigate(string url, string method, string body)
        {
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = method;
                req.Proxy = null;
                // Redirects are inspected one by one; if this were left on, the redirect URI would
                // be fetched and its code query lost.
                req.AllowAutoRedirect = false;
                req.Timeout = 10000;
                if (body != null)
                {
                    req.ContentType = "application/x-www-form-urlencoded";
                    var bytes = Encoding.UTF8.GetBytes(body);
                    using (var outStream = req.GetRequestStream()) outStream.Write(bytes, 0, bytes.Length);
                }
                HttpWebResponse res;
                // Error statuses such as 4xx raise WebException; its response is kept so the error
                // page is still shown, and only failures with no response are rethrown.
                try { res = (HttpWebResponse)req.GetResponse(); }
                catch (WebException ex)
                {
                    res = ex.Response as HttpWebResponse;
                    if (res == null) throw;
                }
                using (res)
                {
                    var location = res.Headers["Location"];
                    // Only a 3xx status with a Location header counts as a redirect; a 3xx without
                    // one falls through and its body is shown.
                    if ((int)res.StatusCode >= 300 && (int)res.StatusCode < 400 && location != null)
                    {
                        var target = new Uri(new Uri(url), location).ToString();
                        if (target.StartsWith(_redirecrUri, StringComparison.OrdinalIgnoreCase))
                        {
                            AuthCode = HttpUtility.ParseQueryString(new Uri(target).Query)["code"];
                            DialogResult = DialogResult.OK;
                        }
                        else Navigate(target, "GET", null);
                        return;
                    }
                    using (var reader = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
                    {
                        // The body is always read as UTF-8, whatever charset the response
                        // declares.
                        ShowPage(url, reader.ReadToEnd());
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from nested redirect calls land here too; the dialog stays open so the
                // user can retry or cancel.
                messageLabel.Text = ex.Message;
            }
        }

        private void ShowPage(string url, string html)
        {
            // Clearing first stops fields of the previous page from being sent with the next
            // submit.
            _hiddenFields.Clear();
            fieldsPanel.Controls.Clear();
            // Only the first form tag counts; without one, the action falls back to the page URL,
            // the method to GET, and the submit button is disabled.
            var form = Regex.Match(html, @"<form\b[^>]*>", RegexOptions.IgnoreCase);
            _action = new Uri(new Uri(url), HtmlAttribute(form.Value, "action") ?? url).ToString();
            _method = (HtmlAttribute(form.Value, "method") ?? "GET").ToUpperInvariant();
            var messages = new StringBuilder();
            foreach (Match m in Regex.Matches(html, @"<(title|p)\b[^>]*>(.*?)</\1>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                messages.AppendLine(WebUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "<[^>]*>", "")).Trim());
            }
            // Without a form, the whole page text is shown, with tags turned into spaces.
            messageLabel.Text = form.Success ? messages.ToString() : WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " ")).Trim();
            submitButton.Enabled = form.Success;
            // Scans inputs anywhere in the page, not just inside the form; a label is used only
            // when it comes right before the input, with nothing but whitespace between them.
            foreach (Match m in Regex.Matches(html, @"(?:<label[^>]*>([^<]*)</label>\s*)?(<input\b[^>]*>)", RegexOptions.IgnoreCase))
            {
                var input = m.Groups[2].Value;
                var type = (HtmlAttribute(input, "type") ?? "text").ToLowerInvariant();
                var name = HtmlAttribute(input, "name");
                var value = HtmlAttribute(input, "value") ?? "";
                if (type == "submit")
                {
                    // The submit input only renames the button and is never sent as a field.
                    if (value != "") submitButton.Text = value;
                }
                else if (name == null) continue;
                else if (type == "hidden") _hiddenFields.Add(name, value);
                else
                {
                    // Each visible field adds two controls, so half the count is the row index;
                    // the third field starts at 4 / 2 * 32 = 64 pixels.
                    var top = fieldsPanel.Controls.Count / 2 * 32;
                    fieldsPanel.Controls.Add(new Label { Text = m.Groups[1].Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : name, Location = new System.Drawing.Point(0, top + 4), Size = new System.Drawing.Size(120, 20) });
                    fieldsPanel.Controls.Add(new TextBox { Name = name, Text = value, Location = new System.Drawing.Point(130, top), Width = 300, UseSystemPasswordChar = type == "password" });
                }
            }
        }

        /// <summary>
        /// Returns the first match of the attribute, quoted with double or single quotes or
        /// unquoted, HTML-decoded, or null if absent; e.g. from &lt;input type=password
        /// name='pw'&gt;, type is "password" and name is "pw".
        /// </summary>
        private static string HtmlAttribute(string tag, string name)
        {
            var m = Regex.Match(tag, "\\b" + name + "\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))", RegexOptions.IgnoreCase);
            if (!m.Success) return null;
            return WebUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
        }

        private void submitButton_Click(object sender, EventArgs e)
        {
            // Copying the hidden fields means the text boxes come after them; a repeated name is
            // merged by NameValueCollection into one comma-joined value.
            var fields = new NameValueCollection(_hiddenFields);
            foreach (Control control in fieldsPanel.Controls)
            {
                if (control is TextBox) fields.Add(control.Name, control.Text);
            }
            var body = new StringBuilder();
            for (int i = 0; i < fields.Count; i++)
            {
                // Keys and values are percent-encoded: user "a b" and pw "x&y" give
                // "user=a%20b&pw=x%26y".
                body.AppendFormat("{0}{1}={2}", i == 0 ? "" : "&", Uri.EscapeDataString(fields.GetKey(i)), Uri.EscapeDataString(fields.Get(i)));
            }
            // Any method but POST is sent as GET, with the fields appended to the query using "&"
            // if the action already has a "?".
            if (_method == "POST") Navigate(_action, "POST", body.ToString());
            else Navigate(_action + (_action.Contains("?") ? "&" : "?") + body, "GET", null);
        }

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
            this.messageLabel = new System.Windows.Forms.Label();
            this.fieldsPanel = new System.Windows.Forms.Panel();
            this.submitButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new System.Drawing.Point(12, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(760, 60);
            // 
            // fieldsPanel
            // 
            this.fieldsPanel.AutoScroll = true;
            this.fieldsPanel.Location = new System.Drawing.Point(12, 80);
            this.fieldsPanel.Name = "fieldsPanel";
            this.fieldsPanel.Size = new System.Drawing.Size(760, 420);
            // 
            // submitButton
            // 
            this.submitButton.Location = new System.Drawing.Point(596, 520);
            this.submitButton.Name = "submitButton";
            this.submitButton.Size = new System.Drawing.Size(85, 28);
            this.submitButton.Text = "确定";
            this.submitButton.Click += new System.EventHandler(this.submitButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(687, 520);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(85, 28);
            this.cancelButton.Text = "取消";
            // 
            // AuthForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AcceptButton = this.submitButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.fieldsPanel);
            this.Controls.Add(this.submitButton);
            this.Controls.Add(this.cancelButton);
            this.Name = "AuthForm";
            this.Text = "认证";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Panel fieldsPanel;
        private System.Windows.Forms.Button submitButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
