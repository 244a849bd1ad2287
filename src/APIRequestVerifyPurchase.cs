/// <summary>
/// Targets the purchase verification path; its setters add receipt, time, current_num_item and
/// data, and calling any setter twice throws because the base uses Dictionary.Add.
/// </summary>
public class APIRequestVerifyPurchase : APIRequest
{
    public APIRequestVerifyPurchase()
    {
        setRequestURL("/api/purchase/verify_purchase_ios");
    }

    public override APIResponse getResponse()
    {
        return new APIResponseVerifyPurchase();
    }

    public void setReceipt(string receipt)
    {
        setRequestParameter("receipt", receipt); 
    }

    public void setCurrentTime(long val)
    {
        setRequestParameter("time", val);
    }

    public void setCurrentCoin(long currentItems)
    {
        setRequestParameter("current_num_item", currentItems); 
    }

    public void setData(string data)
    {
        setRequestParameter("data", data);
    }
}
