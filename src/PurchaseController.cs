using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;



public class PurchaseController : MonoBehaviour {


    // Singleton instance
    private static PurchaseController _instance;
    public string[] PurchaseId;

    // Indexes into NPSettings.Billing.Products, as BuyProduct takes them.
    public static class ProductId
    {
        public const int RemoveAdsServer = 0;
    }

    PurchaseController()
    {

    }
    // Property which can be used for accessing a singelton class 
    public static PurchaseController Instance
    {
        get
        {
            //if null, adding a script instance to an empty Unity Gameobject
            if (_instance == null)
            {
                _instance = FindObjectOfType<PurchaseController>();
                //making the script to avoid destroying while loading a new scene, Making as singelton
                if (_instance && _instance.gameObject)
                {

                    DontDestroyOnLoad(_instance.gameObject);

                }

            }

            return _instance;
        }
    }

    void Awake()
    {
        Debug.Log("Awake called !" + name);

        if (_instance == null)
        {

            // As this is the first instance assigned to _instance
            _instance = this;

            DontDestroyOnLoad(gameObject);
        }
        // If _instance already exists and it's not this:
        else if (_instance != this)
        {

            Destroy(gameObject);
        }
    }




    // Use this for initialization
    void Start ()
    {
        RequestBillingProducts();
    }

    public void BuyProduct(int num)
    {
        NPBinding.Billing.BuyProduct(NPSettings.Billing.Products[num]);
    }
    

    public void RestoreProduct()
    {
        NPBinding.Billing.RestorePurchases();
    }

    public void RequestBillingProducts()
    {
        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
    }
	
	void OnEnable()
	{
		Billing.DidFinishRequestForBillingProductsEvent		+= OnDidFinishProductsRequest;
		Billing.DidFinishProductPurchaseEvent				+= OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent            += OnDidFinishRestoringPurchases;
    }

	

	void OnDisable ()
	{
		Billing.DidFinishRequestForBillingProductsEvent		-= OnDidFinishProductsRequest;
		Billing.DidFinishProductPurchaseEvent				-= OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent            -= OnDidFinishRestoringPurchases;
    }

    void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
        Debug.Log(string.Format("Received restore purchases response. Error = {0}.", _error.GetPrintableString()));

        if (_transactions != null)
        {
            Debug.Log(string.Format("Count of transaction information received = {0}.", _transactions.Length));


            foreach (BillingTransaction _transaction in _transactions)
            {
                Debug.Log("Product Identifier = " + _transaction.ProductIdentifier);
#if UNITY_ANDROID
                if (_transaction.VerificationState != eBillingTransactionVerificationState.SUCCESS)
                {
                    continue;
                }
#endif
                if (_transaction.ProductIdentifier == PurchaseId[0])
                {
                    if (PlayerPrefs.GetInt("RemoveAds") == 0)
                    {
                        PlayerPrefs.SetInt("RemoveAds", 1);
                        ConsoliAds.Instance.HideBanner();
                        ConsoliAds.Instance.hideAllAds();
                    }
                }
                else if (_transaction.ProductIdentifier == PurchaseId[1])
                {
                    GameObject.Find("VehicleSelectionManager").GetComponent<VehicleSelection>().BoughtVehicleViaCash(1);
                }
                else if (_transaction.ProductIdentifier == PurchaseId[2])
                {
                    GameObject.Find("VehicleSelectionManager").GetComponent<VehicleSelection>().BoughtVehicleViaCash(2);
                }
                else if (_transaction.ProductIdentifier == PurchaseId[3])
                {

                    GameObject.Find("VehicleSelectionManager").GetComponent<VehicleSelection>().BoughtVehicleViaCash(3);
                }
                else if (_transaction.ProductIdentifier == PurchaseId[4])
                {
                    GameObject.Find("VehicleSelectionManager").GetComponent<VehicleSelection>().BoughtVehicleViaCash(4);
                }
                else if (_transaction.ProductIdentifier == PurchaseId[5])
                {
                    GameObject.Find("VehicleSelectionManager").GetComponent<VehicleSelection>().BoughtVehicleViaCash(5);
                }
                else if (_transaction.ProductIdentifier == PurchaseId[6])
                {

                    GameObject.Find("VehicleSelectionManager").GetComponent<VehicleSelection>().BoughtVehicleViaCash(6);
                }
            }
        }
    }

    void OnDidFinishTransaction(BillingTransaction _transaction)
    {
        if (_transaction != null)
        {
#if UNITY_ANDROID
			if(_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS && _transaction.TransactionState == eBillingTransactionState.PURCHASED)
#elif UNITY_IPHONE
			if(_transaction.TransactionState == eBillingTransactionState.PURCHASED)
#endif
            {
                if (_transaction.ProductIdentifier == PurchaseId[0])
                {
                    if (PlayerPrefs.GetInt("RemoveAds") == 0)
                    {
                        PlayerPrefs.SetInt("RemoveAds", 1);
                        ConsoliAds.Instance.HideBanner();
                        ConsoliAds.Instance.hideAllAds();
                    }
                }
                else if (_transaction.ProductIdentifier == PurchaseId[1])
                {
                    GameObject.Find("VehicleSelectionManager").GetComponent<VehicleSelection>().BoughtVehicleViaCash(1);
                }
                else if (_transaction.ProductIdentifier == PurchaseId[2])
                {
                    GameObject.Find("VehicleSelectionManager").GetComponent<VehicleSelection>().BoughtVehicleViaCash(2);
                }
                else if (_transaction.ProductIdentifier == PurchaseId[3])
                {

                    GameObject.Find("VehicleSelectionManager").GetComponent<VehicleSelection>().BoughtVehicleViaCash(3);
                }
                else if (_transaction.ProductIdentifier == PurchaseId[4])
                {
                    GameObject.Find("VehicleSelectionManager").GetComponent<VehicleSelection>().BoughtVehicleViaCash(4);
                }
                else if (_transaction.ProductIdentifier == PurchaseId[5])
                {
                    GameObject.Find("VehicleSelectionManager").GetComponent<VehicleSelection>().BoughtVehicleViaCash(5);
                }
                else if (_transaction.ProductIdentifier == PurchaseId[6])
                {

                    GameObject.Find("VehicleSelectionManager").GetComponent<VehicleSelection>().BoughtVehicleViaCash(6);
                }
            }
        }
    }

    void OnDidFinishProductsRequest(BillingProduct[] _regProductsList, string _error)
    {
    }

}
