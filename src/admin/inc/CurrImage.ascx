<%@ Control Language="C#" %>
<script runat="server">
    //栏目标题和说明
    public string Title
    {
        get { return (string)ViewState["Title"]; }
        set { ViewState["Title"] = value; }
    }
    public string Tips
    {
        get { return (string)ViewState["Tips"]; }
        set { ViewState["Tips"] = value; }
    }
</script>
<h3><%= Title %></h3>
<p><%= Tips %></p>
