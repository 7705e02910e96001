// Stand-in for outside services: Unity Ads, UM_AdManager, Unity Analytics, Unity IAP and DynamicShadowProjector.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

// Ultimate Mobile's ad manager: no ad network here, the calls are printed.
public static class UM_AdManager
{
	public static void Init()
	{
		Debug.Log( "UM_AdManager.Init" );
	}

	public static void StartInterstitialAd()
	{
		Debug.Log( "UM_AdManager.StartInterstitialAd: no advert to show" );
	}
}

namespace UnityEngine.Advertisements
{
	// No ad network here: never ready; Show is printed.
	public static class Advertisement
	{
		public static void Initialize( string gameId, bool testMode = false )
		{
			Debug.Log( "Advertisement.Initialize(" + gameId + ")" );
		}

		public static bool IsReady( string placementId = null )
		{
			// Always false in this stub, so no placement ever becomes ready. Unity Ads returns
			// true once an advert for the placement has loaded.
			return false;
		}

		public static void Show( string placementId = null )
		{
			Debug.Log( "Advertisement.Show(" + placementId + "): no advert to show" );
		}
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok,
		NotInitialized,
		AnalyticsDisabled,
		InvalidData,
	}

	// Nothing is sent or stored.
	public static class Analytics
	{
		public static AnalyticsResult Transaction( string productId, decimal amount, string currency, string receiptPurchaseData, string signature )
		{
			// Always Ok in this stub, and nothing is sent. Unity Analytics queues a transaction
			// event and can answer NotInitialized or AnalyticsDisabled.
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending,
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown,
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown,
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	// Store-specific product ids: store name -> id.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();

		public void Add( string id, params string[] stores )
		{
			foreach ( string store in stores )
			{
				m_ids[store] = id;
			}
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ProductDefinition
	{
		public ProductDefinition( string id, string storeSpecificId, ProductType type )
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}

		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
	}

	public class ProductMetadata
	{
		public ProductMetadata( string priceString, string title, string description, string currencyCode, decimal localizedPrice )
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
			isoCurrencyCode = currencyCode;
			this.localizedPrice = localizedPrice;
		}

		public string localizedPriceString { get; private set; }
		public string localizedTitle { get; private set; }
		public string localizedDescription { get; private set; }
		public string isoCurrencyCode { get; private set; }
		public decimal localizedPrice { get; private set; }
	}

	public class Product
	{
		internal Product( ProductDefinition definition, ProductMetadata metadata )
		{
			this.definition = definition;
			this.metadata = metadata;
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>
		/// Fixed at true in this stub. In Unity IAP it holds whether the store reported the product
		/// as purchasable.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty( receipt ); } }
	}

	public class ProductCollection
	{
		readonly Product[] m_products;

		internal ProductCollection( Product[] products )
		{
			m_products = products;
		}

		public Product[] all { get { return m_products; } }

		public Product WithID( string id )
		{
			return Array.Find( m_products, p => p.definition.id == id || p.definition.storeSpecificId == id );
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs( Product purchasedProduct )
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase( Product product );
		void InitiatePurchase( string productId );
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions( Action<bool> callback );
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreListener
	{
		void OnInitialized( IStoreController controller, IExtensionProvider extensions );
		void OnInitializeFailed( InitializationFailureReason error );
		PurchaseProcessingResult ProcessPurchase( PurchaseEventArgs e );
		void OnPurchaseFailed( Product i, PurchaseFailureReason p );
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

		ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance( IPurchasingModule first, params IPurchasingModule[] rest )
		{
			// The purchasing modules are ignored in this stub. In Unity IAP they choose the store
			// that the builder's products are sold in.
			return new ConfigurationBuilder();
		}

		public IEnumerable<ProductDefinition> products { get { return m_products; } }

		public ConfigurationBuilder AddProduct( string id, ProductType type )
		{
			return AddProduct( id, type, null );
		}

		// A product added again under the same id replaces the earlier one.
		public ConfigurationBuilder AddProduct( string id, ProductType type, IDs storeIDs )
		{
			// In this stub only a Google Play id replaces the product id as storeSpecificId,
			// whatever store is running. Unity IAP takes the id given for the store in use.
			string storeId = id;
			if ( storeIDs != null )
			{
				foreach ( KeyValuePair<string, string> pair in storeIDs )
				{
					if ( pair.Key == GooglePlay.Name )
					{
						storeId = pair.Value;
					}
				}
			}
			m_products.RemoveAll( p => p.id == id );
			m_products.Add( new ProductDefinition( id, storeId, type ) );
			return this;
		}
	}

	// Initialising answers OnInitialized at once, with the builder's products priced from the store's catalog.
	public static class UnityPurchasing
	{
		public static void Initialize( IStoreListener listener, ConfigurationBuilder builder )
		{
			StandInStore.Initialize( listener, builder );
		}
	}

	// The store behind UnityPurchasing: nobody pays here. Every purchase answers OnPurchaseFailed
	// (PaymentDeclined), a restore finds nothing; only a test's own CompleteTestPurchase call completes one.
	public static class StandInStore
	{
		static IStoreListener s_listener;
		static Controller s_controller;
		static readonly Dictionary<string, IssuedReceipt> s_receipts = new Dictionary<string, IssuedReceipt>();

		// the prices the store's catalog holds for the game's products (USD); a product it lacks shows no price
		static readonly Dictionary<string, decimal> s_catalog = new Dictionary<string, decimal>
		{
			{ "cubs_pack_small", 0.99m },
			{ "cubs_pack_medium", 3.99m },
			{ "cubs_pack_big", 9.99m },
			{ "starter_pack", 1.99m },
		};

		internal static void Initialize( IStoreListener listener, ConfigurationBuilder builder )
		{
			List<Product> products = new List<Product>();
			foreach ( ProductDefinition definition in builder.products )
			{
				ProductMetadata metadata = s_catalog.TryGetValue( definition.id, out decimal price )
					? new ProductMetadata( "$" + price.ToString( System.Globalization.CultureInfo.InvariantCulture ), definition.id, string.Empty, "USD", price )
					: new ProductMetadata( string.Empty, string.Empty, string.Empty, string.Empty, 0m );
				products.Add( new Product( definition, metadata ) );
			}
			s_listener = listener;
			s_controller = new Controller( listener, new ProductCollection( products.ToArray() ) );
			listener.OnInitialized( s_controller, s_controller );
		}

		// FOR TESTS ONLY: completes a purchase of the product as if the player had paid: the listener's
		// ProcessPurchase gets the product with a fresh receipt that CrossPlatformValidator accepts.
		public static PurchaseProcessingResult CompleteTestPurchase( string productId )
		{
			if ( s_controller == null )
			{
				throw new InvalidOperationException( "UnityPurchasing.Initialize has not been called" );
			}
			Product product = s_controller.products.WithID( productId );
			if ( product == null )
			{
				throw new ArgumentException( "The store has no product '" + productId + "'", "productId" );
			}
			string transactionId = Guid.NewGuid().ToString( "N" );
			string receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + transactionId + "\",\"Payload\":\"" + product.definition.id + "\"}";
			s_receipts[receipt] = new IssuedReceipt( product.definition.id, DateTime.UtcNow, transactionId, Application.bundleIdentifier );
			product.receipt = receipt;
			product.transactionID = transactionId;
			return s_listener.ProcessPurchase( new PurchaseEventArgs( product ) );
		}

		// FOR TESTS ONLY: hands the listener the product with the test's own receipt, as a tampered
		// store would; the validator refuses it unless this store issued it.
		public static PurchaseProcessingResult CompleteTestPurchase( string productId, string receipt )
		{
			Product product = s_controller.products.WithID( productId );
			product.receipt = receipt;
			return s_listener.ProcessPurchase( new PurchaseEventArgs( product ) );
		}

		internal static IssuedReceipt FindReceipt( string receipt )
		{
			IssuedReceipt issued;
			return receipt != null && s_receipts.TryGetValue( receipt, out issued ) ? issued : null;
		}

		sealed class Controller : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener m_listener;

			public Controller( IStoreListener listener, ProductCollection products )
			{
				m_listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; private set; }

			public void InitiatePurchase( Product product )
			{
				bool known = product != null && Array.IndexOf( products.all, product ) >= 0;
				PurchaseFailureReason reason = known ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable;
				Debug.Log( "Purchase of '" + ( product != null ? product.definition.id : "null" ) + "' failed: " + reason );
				m_listener.OnPurchaseFailed( product, reason );
			}

			public void InitiatePurchase( string productId )
			{
				InitiatePurchase( products.WithID( productId ) );
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return this is T ? (T)(object)this : default( T );
			}

			public void RestoreTransactions( Action<bool> callback )
			{
				Debug.Log( "RestoreTransactions: no purchases to restore" );
				// The callback runs at once with true in this stub. Unity IAP calls it only after
				// the App Store has answered the restore.
				callback( true );
			}
		}
	}

	internal sealed class IssuedReceipt : IPurchaseReceipt
	{
		public IssuedReceipt( string productID, DateTime purchaseDate, string transactionID, string bundleId )
		{
			this.productID = productID;
			this.purchaseDate = purchaseDate;
			this.transactionID = transactionID;
			this.bundleId = bundleId;
		}

		public string productID { get; private set; }
		public DateTime purchaseDate { get; private set; }
		public string transactionID { get; private set; }
		public string bundleId { get; private set; }
	}
}

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException( string message ) : base( message )
		{
		}
	}

	public class InvalidBundleIdException : IAPSecurityException
	{
		public InvalidBundleIdException( string message ) : base( message )
		{
		}
	}

	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	// Accepts only the receipts that StandInStore.CompleteTestPurchase issued for this bundle;
	// refuses every other receipt with IAPSecurityException.
	public class CrossPlatformValidator
	{
		readonly string m_bundleId;

		public CrossPlatformValidator( byte[] googlePublicKey, byte[] appleRootCert, string appBundleId )
		{
			// The Google key and the Apple certificate are ignored in this stub. Unity IAP's
			// validator checks each receipt's signature against them.
			m_bundleId = appBundleId;
		}

		public IPurchaseReceipt[] Validate( string unityIAPReceipt )
		{
			IssuedReceipt issued = StandInStore.FindReceipt( unityIAPReceipt );
			if ( issued == null )
			{
				throw new IAPSecurityException( "Receipt not issued by the store" );
			}
			if ( issued.bundleId != m_bundleId )
			{
				throw new InvalidBundleIdException( "Receipt issued for bundle '" + issued.bundleId + "'" );
			}
			return new IPurchaseReceipt[] { issued };
		}
	}

	// The obfuscated store keys that the validator is given (placeholders: the stand-in validator needs none).
	public static class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return System.Text.Encoding.ASCII.GetBytes( "stand-in Google Play public key" );
		}
	}

	public static class AppleTangle
	{
		public static byte[] Data()
		{
			return System.Text.Encoding.ASCII.GetBytes( "stand-in Apple root certificate" );
		}
	}
}

namespace DynamicShadowProjector
{
	// The shadow renderer of the Dynamic Shadow Projector asset: nothing is rendered, its settings are kept.
	public class ShadowTextureRenderer : MonoBehaviour
	{
		public enum TextureMultiSample
		{
			x1 = 1,
			x2 = 2,
			x4 = 4,
			x8 = 8,
		}

		int m_textureWidth = 64;
		int m_textureHeight = 64;
		TextureMultiSample m_multiSampling = TextureMultiSample.x4;

		public int textureWidth
		{
			get { return m_textureWidth; }
			set { m_textureWidth = value; }
		}

		public int textureHeight
		{
			get { return m_textureHeight; }
			set { m_textureHeight = value; }
		}

		public TextureMultiSample multiSampling
		{
			get { return m_multiSampling; }
			set { m_multiSampling = value; }
		}
	}
}
