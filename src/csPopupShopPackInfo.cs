/*
 * Shows one shop pack's buy button. On each enable it reads a stored purchase state through
 * csPlayerSecure and picks one of two looks: buyable, with the in-app price, or bought, with a
 * localized label. It records that choice in mBuyState. ButtonActionBuy starts a purchase only
 * when that flag is set, then closes the panel, which plays a sound, asks mController to refresh
 * cash and hides this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupShopPackInfo : MonoBehaviour
{
	public csPopupShopController	mController		= null ;
	public Image					mButtonImage    = null ;
	public Text						mPrice			= null ;
	public int						mIndex			= 0 ;
	private bool					mBuyState		= false ;

	[SerializeField] 
	private	string					mInappKey		= string.Empty;		//	구매하기 위해 인앱 아이템에 대한 key값 

	[SerializeField] 
	private	string					mBuyStateKey	= string.Empty;		//	아이템을 구매하였는에 대한 플레이어 패스 key값


	void OnEnable()
	{	
		string isEnablePack = csPlayerSecure.GetInstance().GetString( mBuyStateKey );
		// Keys containing "_Count" hold a purchase counter, so the pack can be bought more than
		// once. Any other key is read as a "Y" flag.
		if( this.mBuyStateKey.Contains("_Count") == true )
		{
			// An unset counter is read as zero; a stored value that is not an integer makes
			// int.Parse throw.
			if( isEnablePack == string.Empty )
			{
				isEnablePack = "0";
			}

			int buyPackCount = int.Parse( isEnablePack );
			// Counts 0, 1 and 2 stay buyable; at 3 or more the pack shows as bought.
			if( buyPackCount < 3 )
			{
				this.mButtonImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
				
				this.mPrice.text = csSolrofenInAppManager.GetInstance().GetPriceInfo( mInappKey );
				
				mBuyState = true ;
			}
			else
			{
				this.mButtonImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
				
				this.mPrice.text = LO.UILabelString("Text1027");	//	구매완료
				
				mBuyState = false ;
			}
		}
		else
		{
			// Any value other than exactly "Y" leaves the pack buyable.
			if( isEnablePack != "Y")
			{
				this.mButtonImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
				
				this.mPrice.text = csSolrofenInAppManager.GetInstance().GetPriceInfo( mInappKey );
				
				mBuyState = true ;
			}
			else
			{
				this.mButtonImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
				
				this.mPrice.text = LO.UILabelString("Text1027");	//	구매완료
				
				mBuyState = false ;
			}
		}
	}


	public void ButtonActionBuy()
	{
		// Does nothing when the pack was shown as bought at its last enable.
		if( mBuyState == true )
		{
			csBGMManager.PlayEffect("Sound_Button00");
			
			csSolrofenInAppManager.GetInstance().PurchaseItem( mInappKey );
			
			// Closing right after the purchase request also makes the shop refresh its cash
			// display.
			ButtonActionClose();
		}
	}
	
	public void ButtonActionClose()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
		mController.RefreshCash();
		
		this.gameObject.SetActive(false);
	}
}
