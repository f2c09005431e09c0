using UnityEngine;

public class IAPModel : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void onClickNoAds()
    {
        // Requires an IapManager to have run Awake already, otherwise Instance is null.
        IapManager.Instance.BuyNoAds();
    }
}
