/*
 * Sends a store receipt to a validation server and reports the outcome to analytics.
 * PurchaseVerify digs the purchase json and signature out of the receipt's Payload and
 * Base64-encodes both into a GET query. It starts IGetData on the MonoBehaviour passed in, so
 * validation stops if that component is destroyed. IGetData retries failed requests and reports
 * the outcome of the server's reply.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using SimpleJSON;
using System.Text;
using System;

public class ValidatePurchase
{
    private Product pdToBuy;
    private int coins;
    private string resultString = string.Empty;
    /// <summary>
    /// Counts retries after the first failed request, so at most six requests go out.
    /// </summary>
    private int maxReConnectTimes = 5;
    public ValidatePurchase (Product product,int coins,string  receipt)
    {
        pdToBuy	= product;
        this.coins=coins;		
    }

    public void PurchaseVerify (string receipt,MonoBehaviour context)
    {   
        // Payload is itself a JSON string, so it is parsed a second time to reach json and
        // signature.
        var node = JSON.Parse(receipt);
        var payload=(string)node["Payload"];
        var payload_node =JSON.Parse(payload);
        string inApp_json = payload_node["json"].Value;
        string signature = payload_node["signature"].Value;

        byte[] json_data = System.Text.Encoding.UTF8.GetBytes (inApp_json);
        byte[] signData = System.Text.Encoding.UTF8.GetBytes (signature);

        string json_str = Convert.ToBase64String (json_data); 
		string sign_str = Convert.ToBase64String (signData);

		string queryString = string.Format ("http://203.0.113.10/slots/new.php?inapp_purchase_data={0}&inapp_data_signature={1}",
			                                   json_str, sign_str);
        context.StartCoroutine (IGetData (queryString));

    }

    IEnumerator IGetData(string queryString)
    {
        WWW www = new WWW(queryString);
        yield return www;

        if (www.error != null)
        {
			int retryCnt = 0;
			while (www.error != null && retryCnt < maxReConnectTimes) {
				retryCnt ++;
				www = new WWW (queryString);
				yield return www;
			}

            if (www.error!=null)
            {
                resultString = "no";
            }
            yield return null;
        }

        resultString = www.text;
        // Case-sensitive exact match; any other body is reported as a failed validation.
        if (string.Equals(resultString, "yes"))
        {
			// The price is truncated to an int here too, matching the pre-validation report in
			// Mall.
			AccessStasticsSdk.reportPurchaseDoneAfterValidation(pdToBuy.metadata.isoCurrencyCode,decimal.ToInt32(pdToBuy.metadata.localizedPrice),coins,pdToBuy.definition.id);
            AccessStasticsSdk.reportPurchaseValidationResult (true,pdToBuy.definition.id);
        }
        else
        {
            AccessStasticsSdk.reportPurchaseValidationResult(false, pdToBuy.definition.id);
        }
    }
}
