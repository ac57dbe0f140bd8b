<%@ Control Language="C#" %>
<script runat="server">
    //当前位置标题
    public string Title
    {
        get { return (string)ViewState["Title"]; }
        set { ViewState["Title"] = value; }
    }
</script>
<h2><%= Title %></h2>
