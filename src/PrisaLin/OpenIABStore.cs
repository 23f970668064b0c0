/*
 * Wraps OpenIAB billing behind IIAPStore. It maps and initializes the configured SKUs, reads their
 * localized prices, and runs a buy-then-consume flow for each purchase. Each coroutine starts a
 * native request, then yields one frame at a time until an OpenIAB event handler clears _isLoading
 * or _isLoadingPrice; those flags are the handshake between requests and callbacks. The value the
 * callbacks leave in _purchase decides success. SetDependencies must run before Start, which reads
 * the configs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using OnePF;
using System.Linq;
using Common;

namespace PrisaLin
{
	[DisallowMultipleComponent]
	public class OpenIABStore : MonoBehaviour, IIAPStore
	{
		public Action<string> statusChanged;

		protected ReadOnlyCollection<CurrencyIAPData> _currencyIAPs;
		/// <summary>
		/// This is set only in billingSupportedEvent. While it is false, QueryPrice reports the
		/// unknown price text and PurchaseProduct goes straight to onFail.
		/// </summary>
		protected bool _isInitialized;
		protected Purchase _purchase;
		protected Inventory _inventory;

		/// <summary>
		/// One flag serves the Init wait, the purchase wait and the consume wait. Every billing,
		/// inventory, purchase and consume callback clears it.
		/// </summary>
		protected bool _isLoading;
		/// <summary>
		/// Only the two inventory query callbacks clear this flag.
		/// </summary>
		protected bool _isLoadingPrice;

		protected string _status = "unknown";

		private IWindowsManager _popupsManager;
		private IPlayerWallet _playerWallet;
		private IPlayerData _playerData;
		private IConfigs _configs;
		private bool _isBillingSupported;

		/// <summary>
		/// Holds the last purchase reported by a purchase or consume success callback. It is
		/// cleared in Start, when a purchase begins, and on any purchase or consume failure.
		/// </summary>
		public Purchase StoredPurchase { get; set; }

		public ReadOnlyCollection<CurrencyIAPData> GetCurrencyIAPs()
		{
			return _currencyIAPs;
		}

		public void SetDependencies(IWindowsManager popupsManager, IPlayerWallet playerWallet, IPlayerData playerData, IConfigs configs)
		{
			_popupsManager = popupsManager;
			_playerWallet = playerWallet;
			_playerData = playerData;
			_configs = configs;
		}

		void Awake()
		{
			// The static OpenIAB events keep these delegates, so OnDestroy removes the same eight
			// handlers to stop callbacks into a destroyed component.
			OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
			OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
			OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
			OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
			OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
			OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		}

		void Start()
		{
			StoredPurchase = null;
			// Init and price loading run side by side. Prices are read only after a five-second
			// wait, and any SKU queried before billingSupportedEvent gets the unknown price text.
			StartCoroutine(Init(_configs.CurrencyIAPs));
			InitPrices();
		}

		private void InitPrices()
		{
			StartCoroutine(InitStorePricesCoroutine(_configs.DicSkuPrice, _configs.CurrencyIAPs));
		}

		private IEnumerator InitStorePricesCoroutine(Dictionary<string, string> dicSkuPrice , ReadOnlyCollection<CurrencyIAPData> iaps)
		{
			yield return new WaitForSeconds(5f);

			int count = iaps.Count;
			for(int i = 0; i<count;i++)
			{
				string sku = iaps[i].sku;
				StartCoroutine(QueryPrice(sku, (strSku, price) =>
				{
					// The first price reported for a SKU stays. A later report, even a real price
					// that follows the unknown price text, does not replace it.
					if (!dicSkuPrice.ContainsKey(strSku))
						dicSkuPrice.Add(strSku, price);									
				}));
			}
		}

		void OnDestroy()
		{
			OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
			OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
			OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
			OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
			OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
			OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
			OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		}

		public IEnumerator Init(ReadOnlyCollection<CurrencyIAPData> currencyIAPs)
		{
			_currencyIAPs = currencyIAPs;

			for (int i = 0; i < currencyIAPs.Count; i++)
			{
				// Each SKU is mapped to the same identifier for the Google store.
				OpenIAB.mapSku(currencyIAPs[i].sku, OpenIAB_Android.STORE_GOOGLE, currencyIAPs[i].sku);
			}

			var options = new Options();
			googlePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

			// Set store public key
			options.storeKeys = new Dictionary<string, string> { { OpenIAB_Android.STORE_GOOGLE, googlePublicKey } };
			options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

			OpenIAB.init(options);

			_isLoading = true;

			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
				_isLoading = false;

			// Ждем проверку на подключение к сервису 5 секунд
			var startTime = Time.time;
			// The loop yields one frame at a time while _isLoading stays set.
			// billingSupportedEvent and billingNotSupportedEvent clear it. In the editor the flag
			// is already false, so the loop is skipped.
			while (_isLoading)
			{
				startTime += Time.deltaTime;
				if (Time.time - startTime > 5f)
				{
					break;
				}
				yield return null;
			}
		}			

		public IEnumerator QueryPrice(string sku, Action<string, string> onGetPrice)
		{
			// When billing is up but no inventory has arrived, this asks for the whole configured
			// SKU list and waits for an inventory callback. A failed query leaves _inventory null,
			// so the default text is returned.
			if (_isInitialized && _inventory == null)
			{
				var tmpList = new List<CurrencyIAPData>();
				tmpList.AddRange(_currencyIAPs);

				OpenIAB.queryInventory(tmpList.ConvertAll((i) => i.sku).ToArray());

				_isLoadingPrice = true;

				while (_isLoadingPrice)
				{
					yield return null;
				}
			}

			string priceString = Localization.GetString("Unknown price");

			if (_isInitialized && _inventory != null)
			{
				var l = _inventory.GetAllAvailableSkus();

				if (l != null)
				{
					// A SKU missing from the inventory also leaves the localized unknown price.
					var details = l.Find((SkuDetails d) => d != null && d.Sku == sku);

					if (details != null)
					{
						priceString = details.Price;
					}
				}
			}

			// onGetPrice runs on every path, with either the store price text or the localized
			// unknown price.
			onGetPrice(sku, priceString);
		}

		public IEnumerator PurchaseProduct(string sku, Action onSucсess, Action onFail)
		{
			StoredPurchase = null;

			_purchase = null;

			// Without billing, both waiting blocks are skipped and onFail runs at once.
			if (_isInitialized)
			{
				Debug.LogError("####### 1 ");

				OpenIAB.purchaseProduct(sku);

				_isLoading = true;

				while (_isLoading)
				{
					yield return null;
				}
			}

			// Only a purchase whose SKU matches the requested one is consumed. A failed or
			// mismatched purchase skips consumption.
			if (_isInitialized && _purchase != null && _purchase.Sku == sku)
			{
				_isLoading = true;

				OpenIAB.consumeProduct(_purchase);

				while (_isLoading)
				{
					yield return null;
				}
			}

			// Success needs both steps. consumePurchaseFailedEvent clears _purchase, so a purchase
			// that was bought but not consumed ends in onFail.
			if (_isInitialized && _purchase != null && _purchase.Sku == sku)
			{
				onSucсess();
			}
			else
			{
				onFail();
			}
		}

		private void SetStatus(string status)
		{
			_status = status;

			Debug.Log(_status);
		}

		private void ConsumeAllPurchases()
		{
			List<Purchase> purchasesToConsume = _inventory.GetAllPurchases();

			// Each consume leads to consumePurchaseSucceededEvent, which raises IAPPurchase.
			// Purchases left unconsumed are therefore reported when an inventory arrives.
			purchasesToConsume.ForEach((Purchase p) => OpenIAB.consumeProduct(p));
		}

		private void billingSupportedEvent()
		{
			_isInitialized = true;
			_isLoading = false;
			_isBillingSupported = true;

			SetStatus("billingSupported");
		}

		private void billingNotSupportedEvent(string error)
		{
			_isBillingSupported = false;
			_isLoading = false;

			SetStatus("billingNotSupported: " + error);
		}

		private void queryInventorySucceededEvent(Inventory inventory)
		{
			SetStatus("queryInvSucceeded: " + inventory);

			if (inventory != null)
			{
				// Сохраняем актульный инвентарь для получения цен на все продукты
				_inventory = inventory;
			}
			ConsumeAllPurchases();

			_isLoading = false;
			_isLoadingPrice = false;
		}

		private void queryInventoryFailedEvent(string error)
		{
			SetStatus("queryInvFailed: " + error);

			// Dropping the inventory makes the next QueryPrice request it again.
			_inventory = null;

			_isLoading = false;
			_isLoadingPrice = false;
		}

		private void purchaseSucceededEvent(Purchase purchase)
		{
			StoredPurchase = purchase;

			SetStatus("purchaseSucceeded: " + purchase);

			_purchase = purchase;

			_isLoading = false;
			AudioManager.PlayFx(Resources.Load<AudioClip>(ResourcesConfig.GetPath("fx_buy_item")));
		}

		private void purchaseFailedEvent(int errorCode, string errorMessage)
		{
			StoredPurchase = null;

			SetStatus("purchaseFailed: " + errorMessage);

			_purchase = null;

			_isLoading = false;
		}

		private void consumePurchaseSucceededEvent(Purchase purchase)
		{
			StoredPurchase = purchase;

			SetStatus("consumePurchaseSucceeded: " + purchase);

			_purchase = purchase;
			_isLoading = false;

			// This needs an inventory from an earlier successful query to find the SKU's price and
			// currency code for receipt validation.
			var skuDetails = _inventory.GetSkuDetails(purchase.Sku);

			// The balance is read before raising IAPPurchase, so subscribers receive it as it was
			// before any of them run.
			var oldHCount = _playerWallet.MoneyData.hardCurrency;

			OnIAPPurchase(new EventArgsGeneric<Purchase, double>(purchase, oldHCount));

			AudioManager.PlayFx(Resources.Load<AudioClip>(ResourcesConfig.GetPath("fx_buy_item")));

			var clearPrice = HelpersUtils.GetClearPrice(skuDetails.Price);

			var eventValues = new Dictionary<string, string>() { { "af_content_type", purchase.Sku} };
			AppsFlyer.validateReceipt(googlePublicKey, purchase.OriginalJson, purchase.Signature, clearPrice, skuDetails.CurrencyCode, eventValues);
		}

		protected virtual void OnIAPPurchase(EventArgsGeneric<Purchase, double> e)
		{
			// Copying the delegate to a local keeps the null check and the call on the same
			// handler list.
			var handler = IAPPurchase;
			if (handler != null) handler(this, e);
		}

		public event EventHandler<EventArgsGeneric<Purchase, double>> IAPPurchase;

		private void consumePurchaseFailedEvent(string error)
		{
			StoredPurchase = null;

			SetStatus("consumePurchaseFailed: " + error);

			_purchase = null;

			_isLoading = false;
		}

		/// <summary>
		/// Assigned in Init and reused for AppsFlyer receipt validation after each consume.
		/// </summary>
		string googlePublicKey = string.Empty;

		public bool IsPossibleBuyIAP()
		{
			// This is true only after billingSupportedEvent. It is false before any billing
			// callback and after billingNotSupportedEvent.
			return _isBillingSupported;
		}
	}
}
