/*
 * Serves a gallery built from the thumbs.db file in the page's own folder. With no thumb query
 * value, it lists the names that ThumbDB reports and adds a clickable image for each file still
 * present. Each image's URL calls this same page with thumb set, which makes it stream that
 * thumbnail's bytes instead. Page_Init and Page_Load are wired in the constructor.
 */
namespace ThumbsDbViewer {
    using System;
    using ThumbDBLib;
    public class Thumbs : System.Web.UI.Page {
        private object designerPlaceholderDeclaration;
        public Thumbs() {
            this.Init += new System.EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        protected virtual System.Web.UI.WebControls.PlaceHolder plcThumbs {
            get;
            set;
        }
        private void Page_Init(object sender, System.EventArgs e) {
            InitializeComponent();
        }
        private void Page_Load(object sender, System.EventArgs e) {
            string strPath = Server.MapPath(".") + @"/thumbs.db";
            if (System.IO.File.Exists(strPath)) {
                ThumbDBLib.ThumbDB tdb = new ThumbDBLib.ThumbDB(strPath);
                if ((Request.QueryString["thumb"] != null)) {
                    string strThumb = Request.QueryString["thumb"];
                    byte[] bThumb = tdb.GetThumbData(strThumb);
                    Response.Clear();
                    // The MIME subtype comes from the requested name's extension: "a.JPG" gives
                    // "image/jpg", and a name without an extension gives just "image/".
                    Response.ContentType = "image/" + System.IO.Path.GetExtension(strThumb).ToLower().Replace(".", "");
                    Response.BinaryWrite(bThumb);
                    Response.Flush();
                    // Ending the response here keeps page markup from being appended after the
                    // image bytes.
                    Response.End();
                }
                else {
                    string[] arrList = tdb.GetThumbfiles();
                    int i = 0;
                    while ((i < arrList.Length)) {
                        string s = arrList[i];
                        // Names whose file no longer sits beside thumbs.db are skipped, so only
                        // thumbnails of files that are present get shown.
                        if (System.IO.File.Exists(Server.MapPath(".") + @"/" + s)) {
                            System.Web.UI.WebControls.Image imgThumb = new System.Web.UI.WebControls.Image();
                            imgThumb.ImageUrl = "thumbs.aspx?thumb=" + Server.UrlEncode(s);
                            imgThumb.ImageAlign = System.Web.UI.WebControls.ImageAlign.Top;
                            imgThumb.AlternateText = s;
                            imgThumb.BorderStyle = System.Web.UI.WebControls.BorderStyle.Outset;
                            imgThumb.BorderWidth = new System.Web.UI.WebControls.Unit(1);
                            imgThumb.Attributes.Add("hspace", "4");
                            imgThumb.Attributes.Add("vspace", "4");
                            // Clicking a thumbnail navigates to the full file by its relative
                            // name.
                            imgThumb.Attributes.Add("onclick", "window.location.href='" + System.Web.HttpUtility.JavaScriptStringEncode(s) + "';");
                            imgThumb.Style.Add("cursor", "hand");
                            plcThumbs.Controls.Add(imgThumb);
                        }
                        i = checked(i + 1);
                    }
                }
                tdb = null;
            }
            else {
                Response.Write("Thumbs.db Not Found!");
            }
        }
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        private void InitializeComponent() {
        }
    }
}
