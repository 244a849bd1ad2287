/*
 * Submits a purchase receipt along with the current item count and time on a throwaway carrier,
 * then destroys it once the callback has run.
 */
using System.Collections;
using UnityEngine;

public class APIHelperVerifyPurchase : APIHelper {
	
	public static APIHelperVerifyPurchase newInstance()

	{

		APIHelperVerifyPurchase h = APIHelper.newInstanceCarrier().AddComponent<APIHelperVerifyPurchase>();

		return h;

	}

	public IEnumerator callAPI(string receipt, long currentItems, long currentTime,  System.Action<APIResponseVerifyPurchase> response)

    {

		

		

		APIRequestVerifyPurchase req = new APIRequestVerifyPurchase();

		req.setReceipt (receipt);
        // currentItems goes out as current_num_item and currentTime as time.
        req.setCurrentCoin(currentItems);
        req.setCurrentTime(currentTime);
        yield return StartCoroutine (sendRequest (req, (value) =>

        {

			response((APIResponseVerifyPurchase)value);

		}));



		Destroy(this.gameObject);



    }

}
