/*
 * Wraps a promotion command's JSON in PromotionWindowData for the promotion window.
 */
using UnityEngine;

public class MessageShowPromotion : EventMessage {
	public PromotionWindowData pwd;
	
	public MessageShowPromotion(JSON json) {
		pwd = new PromotionWindowData(json);
	}
}
