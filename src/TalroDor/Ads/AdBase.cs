/*
 * A base component for ad behaviours that resolves ad IDs, preferring its own customADIDS and
 * otherwise using the first AdsManager found in the scene.
 */
using TalroDor.Ads;
using UnityEngine.UI;
using UnityEngine;

namespace TalroDor.Ads
{
    public class AdBase : MonoBehaviour
    {
        public ADIDS customADIDS;

        public ADIDS adIds
        {
            get
            {
                if (customADIDS != null)
                    return customADIDS;
                return FindObjectOfType<AdsManager>().adIds;
            }
        }
       
    }

}
