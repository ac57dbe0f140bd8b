<%@ Control Language="C#" %>
<%@ Import Namespace="mttShopBL" %>
<%@ Import Namespace="SengGuipin" %>
<script runat="server">
    //分页：按条件取出当前页的记录绑定到页面上的DataGrid，当前页号保存在CkeFrist中
    const int PageSize = 10;
    clsCookie cookie = new clsCookie();
    public int Type;

    string Get(string strName)
    {
        return (string)ViewState[strName];
    }
    public string CkeFrist { get { return Get("CkeFrist"); } set { ViewState["CkeFrist"] = value; } }
    public string GridName { get { return Get("GridName"); } set { ViewState["GridName"] = value; } }
    public string MasterName { get { return Get("MasterName"); } set { ViewState["MasterName"] = value; } }
    public string Where { get { return Get("Where"); } set { ViewState["Where"] = value; } }
    public string TableName { get { return Get("TableName"); } set { ViewState["TableName"] = value; } }
    public string ArrFile { get { return Get("ArrFile"); } set { ViewState["ArrFile"] = value; } }
    public int IsMaster { get { return Convert.ToInt32(ViewState["IsMaster"]); } set { ViewState["IsMaster"] = value; } }
    public int Count { get { return Convert.ToInt32(ViewState["Count"]); } set { ViewState["Count"] = value; } }

    public void dataBind()
    {
        int intPages = Math.Max(1, (Count + PageSize - 1) / PageSize);
        int intPage = Math.Min(Math.Max(Convert.ToInt32(cookie.CkeSession[CkeFrist]), 1), intPages);
        cookie.AddCkeSession(CkeFrist, intPage.ToString());
        Control parent = IsMaster == 1 ? Page.Master.FindControl(MasterName) : Page;
        DataGrid grid = (DataGrid)parent.FindControl(GridName);
        grid.DataSource = SqlHelper.getDtb("SELECT " + ArrFile + " FROM " + TableName + Where + " LIMIT " + (intPage - 1) * PageSize + "," + PageSize);
        grid.DataBind();
        LitPage.Text = "共 " + Count + " 条记录 第 " + intPage + "/" + intPages + " 页";
    }

    //翻页：CommandArgument为页数增减
    void Go(object sender, CommandEventArgs e)
    {
        int intPage = Convert.ToInt32(cookie.CkeSession[CkeFrist]) + Convert.ToInt32(e.CommandArgument);
        cookie.AddCkeSession(CkeFrist, intPage.ToString());
        dataBind();
    }
</script>
<p>
    <asp:Literal ID="LitPage" runat="server" />
    <asp:LinkButton runat="server" Text="首页" CommandArgument="-999999" OnCommand="Go" />
    <asp:LinkButton runat="server" Text="上一页" CommandArgument="-1" OnCommand="Go" />
    <asp:LinkButton runat="server" Text="下一页" CommandArgument="1" OnCommand="Go" />
    <asp:LinkButton runat="server" Text="尾页" CommandArgument="999999" OnCommand="Go" />
</p>
