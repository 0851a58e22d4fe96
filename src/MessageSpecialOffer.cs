/*
 * Reads a special offer's background image path, packet name and remaining time from the "options"
 * object.
 */
using UnityEngine;

public class MessageSpecialOffer : EventMessage {

    public string bg_base_url = string.Empty;
    public string background = string.Empty;
    public string packet_name = string.Empty;
    public int remain_time;


	public MessageSpecialOffer (JSON json) {
        var options_json = json.ToJSON("options");
        // Appending "?" before the split cuts off any query string and turns a null value into an
        // empty path; "bg/offer.png?v=2" becomes "bg/offer.png".
        bg_base_url = (options_json.ToString("background") + "?").Split('?')[0];
        background = GameServer.current.domain + bg_base_url;
        packet_name = options_json.ToString("packet_name");
        remain_time = options_json.ToInt("remain_time");
	}
}
