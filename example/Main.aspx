<%@ Page Language="C#" Inherits="Common.AbstractOutScriptSubPage" %>
<script runat="server">
    /// <summary>
    /// 带 para 的请求交给 BMain 处理（如 para=SearchMenu：POST &lt;root&gt;&lt;systemuserid&gt;..&lt;/systemuserid&gt;&lt;/root&gt;）
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(Request.Params["para"]))
        {
            new Common.BMain(this);
            Response.End();
        }
    }
</script>
<html>
<body>
<p>POST &lt;root&gt;&lt;systemuserid&gt;SU001&lt;/systemuserid&gt;&lt;/root&gt; to Main.aspx?para=SearchMenu</p>
</body>
</html>
