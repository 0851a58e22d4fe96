/*
 * An event message that carries no data of its own.
 */
using UnityEngine;

public class MessageSocial : EventMessage {
	public MessageSocial () {
        
	}
}
