// Stand-in for the game's own receipt server (https://receipts.example), to which StoreRoot posts a
// paid Google Play purchase: an HTTP listener on this machine (127.0.0.1, a free port). The host
// points WWW's requests for the server's address here (WWW.redirects), so none leaves the machine.
// google_validation answers {"returnvalue":0} only for a receipt that the billing stand-in issued
// for a paid purchase (same order and signature), 1 for any other; google_payout logs the order
// and price and answers 0. The Apple paths are not served.
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using UnityEngine;

public static class ReceiptServer
{
	/// <summary>The server's address in the game's requests.</summary>
	public const string Address = "https://receipts.example";

	private static string s_url;

	/// <summary>Starts the listener once; returns its address on this machine.</summary>
	public static string Start()
	{
		if (s_url != null)
			return s_url;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();

		string url = "http://127.0.0.1:" + port;
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(url + "/");
		listener.Start();
		Task.Run(() => Serve(listener));
		s_url = url;
		return s_url;
	}

	private static async Task Serve(HttpListener listener)
	{
		while (true)
		{
			HttpListenerContext context = await listener.GetContextAsync();
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			NameValueCollection form = HttpUtility.ParseQueryString(body);
			int returnValue = 0;
			switch (context.Request.Url.AbsolutePath)
			{
			case "/google_validation":
				returnValue = Paid(form["ReceiptJson"], form["Signature"]) ? 0 : 1;
				break;
			case "/google_payout":
				Debug.Log("ReceiptServer: payout for order " + form["ORDERID"] + ", price " + form["PRICE"]);
				break;
			default:
				context.Response.StatusCode = 404;
				context.Response.Close();
				continue;
			}
			byte[] answer = Encoding.UTF8.GetBytes("{\"returnvalue\":" + returnValue + "}");
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}

	/// <summary>True when the receipt names an order that billing issued with this signature.</summary>
	private static bool Paid(string receiptJson, string signature)
	{
		try
		{
			using JsonDocument receipt = JsonDocument.Parse(receiptJson ?? "");
			JsonElement root = receipt.RootElement;
			if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty("orderId", out JsonElement order)
				|| order.ValueKind != JsonValueKind.String)
				return false;
			string issued = AndroidInAppPurchaseManager.IssuedSignature(order.GetString());
			return issued != null && issued == signature;
		}
		catch (JsonException)
		{
			return false;
		}
	}
}
