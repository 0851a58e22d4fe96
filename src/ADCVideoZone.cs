using UnityEngine;
			
			/// <summary>
			/// Zone kinds an ADCVideoZone can carry; only the zoneId and this type are stored.
			/// </summary>
			public enum ADCVideoZoneType 
			{
				Native,
				Interstitial
			};
			public class ADCVideoZone 
			{
				public ADCVideoZoneType zoneType;
				public string zoneId = string.Empty;
				
				public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType) {
					zoneId = newZoneId;
					zoneType = newVideoZoneType;
				}
			}
