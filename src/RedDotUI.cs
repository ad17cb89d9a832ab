/// <summary>
/// Binds a UI transform to a red-dot manager node by a slash-separated path. On construction it
/// finds the RedDot child and its NumText label, hides both, and registers a callback that keeps
/// the returned node. ChangeValue moves the node's count by one. The callback writes the count and
/// shows the dot only above zero. A parent must be built before its children, because a child reads
/// the parent's Path.
/// </summary>
public class ReddotUI
{
    public string Path; //路径
    /// <summary>
    /// 红点UI物体,用来控制显示和隐藏
    /// </summary>
    public UnityEngine.GameObject redPoint;
    /// <summary>
    /// 红点的Text
    /// </summary>
    private UnityEngine.UI.Text txt;
    public UnityEngine.Transform selfTra;
    private ReddotUI redDotForUIPar;
    private TreeNode node;

    public ReddotUI(UnityEngine.Transform tra, ReddotUI selfPar = null)
    {
        selfTra = tra;
        if (selfPar == null)
            redDotForUIPar = this;
        else
            redDotForUIPar = selfPar;

        OnInit();
    }

    private void OnInit()
    {
        // With no parent given, the object is its own parent, so the path is just its name. A
        // child "Item" under "Bag" gets the path "Bag/Item".
        if (redDotForUIPar.selfTra == this.selfTra)
            Path = selfTra.name;
        else
            Path = redDotForUIPar.Path + "/" + selfTra.name;
        redPoint = selfTra.Find("RedDot").gameObject;
        txt = redPoint.transform.Find("NumText").GetComponent<UnityEngine.UI.Text>();
        redPoint.SetActive(false);
        txt.gameObject.SetActive(false);

        node = HotFix_Project.GameFacade.redDotMgr.AddListener(Path, ReddotCallback);
    }

    /// <summary>
    /// 改变Node值
    /// </summary>
    /// <param name="isAdd">false表示减少</param>
    public void ChangeValue(bool isAdd = true)
    {
        if (isAdd)
        {
            node.ChangeValue(node.Value + 1);
        }
        else
        {
            // The clamp stops the count at zero: 3 becomes 2, and 0 stays 0.
            node.ChangeValue(UnityEngine.Mathf.Clamp(node.Value - 1, 0, node.Value));
        }
    }
    private void ReddotCallback(int value)
    {
        txt.text = value.ToString();
        if (value > 0)
            redPoint.SetActive(true);
        else
            redPoint.SetActive(false);
    }

    /// <summary>
    /// 获取地址
    /// </summary>
    /// <returns></returns>
    public string GetPath()
    {
        return Path;
    }

}
