/*
 * Runs an avatar-editing screen: it builds price-sorted lists of suit, accessory and skin buttons
 * from an EditAvatarOutfitInfo, and turns each click into an avatar code string that is sent
 * through the parent UIRoot as an event. The code holds two '#'-separated halves joined by ',',
 * and genderBit picks which half is edited. BitPosition finds where each slot starts inside a half
 * so that the MakeCode methods can splice new element, render and material values into it. Two
 * copies of the outfit state are kept: info collects preview edits from item clicks, and
 * defaultInfo changes only when an item is used without buying. updateUI must run before any click
 * handler, because the handlers read both copies and the button names that it assigns.
 */
using System;

namespace DalreTro.UI.EditAvtar
{
  using UnityEngine;
  using UnityEngine.UI;

  /// <summary>
  /// Found by the UI system as a UIComponent whose Id is EDIT_AVTAR_UI_COMPONENT. Every event it
  /// raises goes through the UIRoot found in Awake.
  /// </summary>
  public class EditAvtarManager : MonoBehaviour, UIComponent
  {
    public const string EDIT_AVTAR_UI_COMPONENT					= "edit avtar ui component";					// Node Id

    public const string EDIT_AVTAR_EVENT 								= "edit avtar event";				// Event Id
    public const string EDIT_AVTAR_DEFAULT_CODE_EVENT		= "edit avtar default code event";	// Event Id (Same avtar Code but when user preview the skin)
    public const string EDIT_AVTAR_INFO 								= "edit avtar info";				// Event Info Id

    public const string EDIT_AVTAR_BUTTON_CLICKED_EVENT	= "edit avtar button clicked event";	// Event When Buttons clicked

    /// <summary>
    /// These strings become the Id of an EditAvtarButtonClickedEvent, so listeners tell the
    /// bottom-bar buttons apart by Id alone.
    /// </summary>
    public const string BACK_BUTTON = "back btn";
    public const string MALE = "male";
    public const string FEMALE = "female";
    public const string BUY_BTN = "buy btn";
    public const string RESET_BUTTON  = "reset btn";

    /// <summary>
    /// Values written to the change field of the edit events. Outfit clicks set the dress values by
    /// genderBit and hat clicks set BOY_HAT_CHANGE. Skin, glasses and hair clicks leave change at
    /// -1.
    /// </summary>
    public const int GIRL_DRESS_CHANGE = 1000;
    public const int BOY_DRESS_CHANGE = 1001;
    public const int BOY_HAT_CHANGE = 1002;

    /// <summary>
    /// Offsets added to accessory button names so that one number carries both the group and the
    /// index. With genderBit 0, names 0 and up are accessory_1 and names from 7 are accessory_2.
    /// Otherwise names from 2 are accessory_2. MakeCodeForAccessory splits at 6 and 1, so those
    /// thresholds must stay one below these offsets.
    /// </summary>
    private const int CAP_OR_LONG_HAIR_TYPE = 0;
    private const int GLASS_TYPE			=	  7;
    private const int SHORT_HAIR_TYPE = 2;


    /// <summary>
    /// Set in Awake from this object or an ancestor. showUI, the click handlers and the Unity
    /// button callbacks all need it to be present.
    /// </summary>
    private UIRoot root;

    public GameObject suitsContainer;

    public GameObject skinContainer;

    public GameObject accessoriesContainer;

    public GameObject suitPrefab;

    public GameObject accessoriesPrefab;

    public GameObject skinPrefab;

    public Sprite skinFocus;

    public Text gender;

    public UserProfile profile;

    public PurchaseSuccessfulDialog purchaseSuccessfulDialog;

    /// <summary>
    /// Background sprites for list items. Index 0 marks an unselected item and index 1 the selected
    /// one, so the array needs at least two entries.
    /// </summary>
    public Sprite[] itemBase;

    /// <summary>
    /// Preview state. The EditAvtarEvent constructor rewrites its code through ref on every item
    /// click.
    /// </summary>
    private EditAvatarOutfitInfo info;
    /// <summary>
    /// Committed state, copied from info in updateUI. EditAvatarOutfitInfo is a struct, so the copy
    /// gets its own code string, but its arrays are still shared with info.
    /// </summary>
    private EditAvatarOutfitInfo defaultInfo;

    /// <summary>
    /// Parallel arrays after a price sort. names[k] is the index that the k-th entry had before
    /// sorting, and that index is later used to look up info.dress.
    /// </summary>
    public struct SortedOutfit
    {
      public Sprite[] outfits;
      public int[] outfitPrice;
      public int[] names;

      public SortedOutfit( Sprite[] outfits, int[] outfitPrice, int[] names )
      {
        this.outfits = outfits;
        this.outfitPrice = outfitPrice;
        this.names = names;
      }
    }

    // On Awake
    void Awake()
    {
      // GetComponentInParent also searches this GameObject before it walks up through the
      // ancestors.
      root = GetComponentInParent<UIRoot>();
    }

    public void showUI( UIInfo uiInfo )
    {
      // Content is rebuilt while the object is still inactive. SetAsLastSibling then moves it to
      // the end of its parent's child list, so it draws above its siblings.
      updateUI( uiInfo );

      gameObject.SetActive( true );
      transform.SetAsLastSibling();
    }

    public void updateUI( UIInfo uiInfo )
    {
      // Any other UIInfo type is ignored, and whatever content was built before stays on screen.
      if ( uiInfo is EditAvatarOutfitInfo )
      {
        info = ( EditAvatarOutfitInfo ) uiInfo;

        // Existing buttons are cleared first. Without this step, every call would add another full
        // set of suits, accessories and skins.
        DestroyChildren();

        // A purchase flag in the incoming info raises PurchaseEvent and opens the success dialog.
        // The list is rebuilt from this same info afterwards.
        if ( info.isPurchased )
        {
          root.invokeEventListener( new PurchaseEvent() );
          purchaseSuccessfulDialog.showUI( new PurchaseSuccessfulInfo() );
        }

        // From here on, info and defaultInfo hold the same code until a click changes one of them.
        defaultInfo = info;

        // genderBit 0 shows the label "FEMALE" and any other value shows "MALE".
        if ( info.genderBit == 0 )
          gender.text = "FEMALE";
        else
          gender.text = "MALE";

        EditAvtarInfo editInfo = info.getEditAvtarInfo();
        
        int bit = info.genderBit;

        // Suits Stuff
        SortedOutfit sortedOutfit = GetSortedOutfits( editInfo.SUITS, editInfo.SUIT_PRICE );
        // GetSortedOutfits sorts editInfo's suit and price arrays in place. The names it returns
        // carry each suit's original index, which goes into the button names.
        AddContentToOutFits( sortedOutfit.outfits, sortedOutfit.outfitPrice, sortedOutfit.names );

        // Accessories Stuff
        AddContentToAccessories( editInfo.ACCESSORIES_1, editInfo.ACCESSORIES_PRICE_1, CAP_OR_LONG_HAIR_TYPE );
        // The first group is always added at offset 0. The second group starts at 7 or at 2,
        // depending on genderBit, so that the name alone tells the click handlers which group an
        // item belongs to.
        if ( bit == 0 )
          AddContentToAccessories( editInfo.ACCESSORIES_2, editInfo.ACCESSORIES_PRICE_2, GLASS_TYPE );
        else
          AddContentToAccessories( editInfo.ACCESSORIES_2, editInfo.ACCESSORIES_PRICE_2, SHORT_HAIR_TYPE );

        // This must run after both groups exist, because the two groups are merged and reordered
        // by price. The click handlers find buttons by name, so the new order does not affect
        // them.
        sortAccessories();

        // Skin Stuff
        AddContentToSkinContainer( editInfo.SKIN );

        // Passes the profile part of the same info on to the UserProfile panel.
        profile.updateUI( info.ProfileInfo );
      }
    }

    /// <summary>
    /// Reorders the accessory buttons by the number shown in their price_tag/price text. It uses
    /// the same exchange sort as GetSortedOutfits, but it reads prices back from the UI instead of
    /// from arrays.
    /// </summary>
    private void sortAccessories()
    {
      Transform temp;
      int second_val, first_val;
      Transform[] accessoriesOrder = new Transform[accessoriesContainer.transform.childCount];

      for ( int i = 0; i < accessoriesContainer.transform.childCount; i++ )
      {
        accessoriesOrder[i] = accessoriesContainer.transform.GetChild( i );
      }

      // Each pass moves the largest remaining price into slot i, which gives ascending order.
      // Example: prices 5, 0, 3. At i=2, the pair 5 and 3 is swapped, giving 3, 0, 5. At i=1, 3
      // and 0 are swapped, giving 0, 3, 5.
      for ( int i = accessoriesOrder.Length - 1; i >= 0; i-- )
      {
        for ( int j = 0; j <= i - 1; j++ )
        {
          // For a free item, the price text is never written by AddContentToAccessories. The
          // number parsed here is whatever text the prefab holds, and int.Parse throws if that
          // text is not an integer.
          second_val = int.Parse(accessoriesOrder[i].FindChild( "price_tag" ).FindChild("price").GetComponent<Text>().text);
          first_val = int.Parse( accessoriesOrder[j].FindChild( "price_tag" ).FindChild ("price").GetComponent<Text>().text);

          // Because the test is >=, items with equal prices are swapped too, so their relative
          // order is not kept.
          if ( first_val >= second_val )
          {
            temp = accessoriesOrder[j];
            accessoriesOrder[j] = accessoriesOrder[i];
            accessoriesOrder[i] = temp;
          }
        }
      }

      // Detaching first leaves the container empty, so each SetParent call below appends the child
      // at the end, and the sibling order matches the sorted array.
      accessoriesContainer.transform.DetachChildren();
      for ( int i = 0; i < accessoriesOrder.Length; i++ )
      {
        accessoriesOrder[i].SetParent( accessoriesContainer.transform );
      }
    }

    public void hideUI( UIInfo uiInfo )
    {
      gameObject.SetActive( false );
    }

    /// <summary>
    /// Runs before the rebuild in updateUI and again in OnClickBackButton.
    /// </summary>
    private void DestroyChildren()
    {
      suitsContainer.transform.DestroyChilds();
      skinContainer.transform.DestroyChilds();
      accessoriesContainer.transform.DestroyChilds();
    }

    public string Id
    {
      get
      {
        return EDIT_AVTAR_UI_COMPONENT;
      }
    }

    /// <summary>
    /// Sorts the given arrays in place into ascending price order. It also builds names, which
    /// starts as 0..n-1 and moves along with each swap. Both input arrays must have the same
    /// length.
    /// </summary>
    public SortedOutfit GetSortedOutfits( Sprite[] outfits, int[] outfitPrice )
    {
      int[] names = new int[outfitPrice.Length];

      int tempInt = 0;
      Sprite tempSprite;
      int tempName;

      for ( int i = 0; i < outfitPrice.Length; i++ )
      {
        names[i] = i;
      }

      // Example: prices 30, 0, 10 with names 0, 1, 2. At i=2, 30 and 10 are swapped, giving prices
      // 10, 0, 30 and names 2, 1, 0. At i=1, 10 and 0 are swapped, giving prices 0, 10, 30 and
      // names 1, 2, 0.
      for ( int i = outfitPrice.Length - 1; i >= 0; i-- )
      {
        for ( int j = 0; j <= i - 1; j++ )
        {
          // Because the comparison is strict, equal prices are never exchanged.
          if ( outfitPrice[j] > outfitPrice[i] )
          {
            tempInt = outfitPrice[j];
            outfitPrice[j] = outfitPrice[i];
            outfitPrice[i] = tempInt;

            tempSprite = outfits[j];
            outfits[j] = outfits[i];
            outfits[i] = tempSprite;

            tempName = names[j];
            names[j] = names[i];
            names[i] = tempName;
          }
        }
      }

      // The struct holds the same array objects that were passed in, so the caller's arrays are
      // already sorted.
      return new SortedOutfit( outfits, outfitPrice, names );
    }

    /// <summary>
    /// Creates one suit button per sorted entry. The whole button previews the suit, and its
    /// buy_btn child either buys the suit or commits it.
    /// </summary>
    private void AddContentToOutFits( Sprite[] outfits, int[] outfitPrice, int[] names )
    {
      for ( int i = 0, len = outfits.Length; i < len; i++ )
      {
        GameObject suitObj = Instantiate( suitPrefab );
        // The button's name holds the suit's original index. GetOutfitButton, GetOutfitBuyButton
        // and ChangeDressFocus all depend on this name.
        suitObj.name = names[i].ToString();
        suitObj.GetComponent<Button>().onClick.AddListener( () =>
        {
          GetOutfitButton( suitObj );
        } );

        // info.dress is not sorted, so the owned-check uses the original index taken from the
        // name. A suit that is owned or free is labelled "USE", and its price tag is hidden.
        if ( isBought(info.dress[int.Parse(suitObj.name)].articleID, info.articleOwned) || ( outfitPrice[i] == 0 ) )
        {
          suitObj.transform.FindChild( "buy_btn" ).FindChild( "buy_txt" ).GetComponent<Text>().text = "USE";
          suitObj.transform.FindChild( "price_tag" ).gameObject.SetActive( false );
        }

        suitObj.transform.FindChild( "buy_btn" ).GetComponent<Button>().onClick.AddListener( () =>
        {
          GetOutfitBuyButton( suitObj );
        } );

        // Passing false keeps the prefab's local layout instead of preserving its world position
        // under the new parent.
        suitObj.transform.SetParent( suitsContainer.transform, false );
        suitObj.transform.FindChild( "Suit" ).gameObject.GetComponent<Image>().overrideSprite = outfits[i];

        if ( outfitPrice[i] == 0 )
        {
          suitObj.transform.FindChild( "price_tag" ).gameObject.SetActive( false );
        }
        else
        {
          suitObj.transform.FindChild( "price_tag" ).transform.FindChild( "price" ).gameObject.GetComponent<Text>().text = outfitPrice[i].ToString();
        }


      }
    }
    
    /// <summary>
    /// Creates buttons for one accessory group. accessoryType is added to each index, so a button's
    /// name encodes both the group and the position within it.
    /// </summary>
    private void AddContentToAccessories( Sprite[] accessorries, int[] accessoriesPrice, int accessoryType )
    {
      for ( int i = 0, len = accessorries.Length; i < len; i++ )
      {
        GameObject accessoryObj = Instantiate( accessoriesPrefab );
        // Example: with genderBit 0, the second group is added with offset 7, so its third item is
        // named "9" and maps to accessory_2[2].
        accessoryObj.name = ( i + accessoryType ).ToString();
        accessoryObj.GetComponent<Button>().onClick.AddListener( () =>
        {
          GetAccessoriesButton( accessoryObj );
        } );

        // With genderBit 0, an offset of 0 means the first group. Any other offset is subtracted
        // again to index accessory_2.
        if ( info.genderBit == 0 )
        {
          if ( accessoryType == CAP_OR_LONG_HAIR_TYPE )
          {
            if ( isBought( info.accessory_1[int.Parse( accessoryObj.name )].articleID, info.articleOwned ) || accessoriesPrice[i] == 0 )
            {
              accessoryObj.transform.FindChild( "buy_btn" ).FindChild( "buy_txt" ).GetComponent<Text>().text = "USE";
              accessoryObj.transform.FindChild( "price_tag" ).gameObject.SetActive( false );
            }
          }
          else if ( isBought( info.accessory_2[int.Parse( accessoryObj.name ) - accessoryType].articleID, info.articleOwned ) || accessoriesPrice[i] == 0 )
          {
            accessoryObj.transform.FindChild( "buy_btn" ).FindChild( "buy_txt" ).GetComponent<Text>().text = "USE";
            accessoryObj.transform.FindChild( "price_tag" ).gameObject.SetActive( false );
          }
        }
        else
        {
          // With other genderBit values, names below 2 index accessory_1 and higher names index
          // accessory_2 after removing the offset. This assumes accessory_1 has no more than two
          // items here.
          int tempVal = int.Parse( accessoryObj.name );
          int tempId = 0;
          if ( tempVal < SHORT_HAIR_TYPE )
          {
            tempId = info.accessory_1[tempVal].articleID;
          }
          else
          {
            tempId = info.accessory_2[tempVal - SHORT_HAIR_TYPE].articleID;
          }

          if ( isBought( tempId, info.articleOwned ) || accessoriesPrice[i] == 0 )
          {
            accessoryObj.transform.FindChild( "buy_btn" ).FindChild( "buy_txt" ).GetComponent<Text>().text = "USE";
            accessoryObj.transform.FindChild( "price_tag" ).gameObject.SetActive( false );
          }
        }

        accessoryObj.transform.FindChild( "buy_btn" ).GetComponent<Button>().onClick.AddListener( () =>
        {
          GetAccessoriesBuyButton( accessoryObj );
        } );

        accessoryObj.transform.SetParent( accessoriesContainer.transform, false );
        accessoryObj.transform.FindChild( "Accessory" ).gameObject.GetComponent<Image>().overrideSprite = accessorries[i];

        if ( accessoriesPrice[i] == 0 )
        {
          accessoryObj.transform.FindChild( "price_tag" ).gameObject.SetActive( false );
        }
        else
        {
          accessoryObj.transform.FindChild( "price_tag" ).transform.FindChild( "price" ).gameObject.GetComponent<Text>().text = accessoriesPrice[i].ToString();
        }
      }
    }

    /// <summary>
    /// Adds one swatch per colour. The name is the colour's index, which GetSkinButton later passes
    /// to the event as the skin index.
    /// </summary>
    private void AddContentToSkinContainer( Color[] skins )
    {
      for ( int i = 0, len = skins.Length; i < len; i++ )
      {
        GameObject skinObj = Instantiate( skinPrefab );
        skinObj.name = i.ToString();
        skinObj.GetComponent<Button>().onClick.AddListener( () =>
        {
          GetSkinButton( skinObj );
        } );

        skinObj.transform.SetParent( skinContainer.transform, false );
        skinObj.transform.FindChild( "color" ).GetComponent<Image>().color = skins[i];
      }
    }

    // OnClicking Buttons
    private void GetOutfitButton( GameObject button )
    {
      // Highlights the clicked suit and previews it. Passing info by ref makes the event rewrite
      // info.code, so later previews build on this change.
      ChangeDressFocus( button.name );
      root.invokeEventListener( new EditAvtarEvent( int.Parse( button.name ), -1, -1, ref info ) );
    }

    /// <summary>
    /// A "BUY" label sends a buy request based on the committed code. Any other label commits the
    /// item into defaultInfo instead.
    /// </summary>
    private void GetOutfitBuyButton( GameObject button )
    {
      // ToUpper makes the check case-insensitive. This method never writes "BUY" itself; it only
      // writes "USE".
      if ( button.transform.FindChild( "buy_btn" ).FindChild( "buy_txt" ).GetComponent<Text>().text.ToUpper() == "BUY" )
      {
        // Struct copy: the event edits the copy's code, so defaultInfo keeps its code while the
        // purchase is only requested.
        EditAvatarOutfitInfo unpaid = defaultInfo;
        root.invokeEventListener( new EditAvtarDefaultCodeEvent( int.Parse( button.name ), -1, -1, ref unpaid,true ) );
      }
      else
      {
        // Using the item writes it into defaultInfo.code. The buy button is then hidden until the
        // suit is selected again.
        root.invokeEventListener( new EditAvtarDefaultCodeEvent( int.Parse( button.name ), -1, -1, ref defaultInfo, false ) );
        button.transform.FindChild( "buy_btn" ).gameObject.SetActive( false );
      }
    }

    /// <summary>
    /// Matches the list children against the clicked button's name. Only the match gets the
    /// selected background and a visible buy button.
    /// </summary>
    private void ChangeDressFocus( string name )
    {
      for ( int i = 0; i < suitsContainer.transform.childCount; i++ )
      {
        GameObject dressButton = suitsContainer.transform.GetChild( i ).gameObject;
        if ( dressButton.name == name )
        {
          dressButton.GetComponent<Image>().overrideSprite = itemBase[1];
          dressButton.transform.FindChild( "buy_btn" ).gameObject.SetActive( true );
        }
        else
        {
          dressButton.GetComponent<Image>().overrideSprite = itemBase[0];
          dressButton.transform.FindChild( "buy_btn" ).gameObject.SetActive( false );
        }
      }
    }

    /// <summary>
    /// Moves the highlight and previews the accessory. The name, including its group offset, is
    /// passed as the accessory index, and MakeCodeForAccessory later undoes the offset.
    /// </summary>
    private void GetAccessoriesButton( GameObject button )
    {
      Debug.Log( "name : " + button.name );
      if ( info.genderBit == 0 )
      {
        ChangeHatAndGlassFocus( button.name );
      }
      else
      {
        ChangeHairFocus( button.name );
      }

      root.invokeEventListener( new EditAvtarEvent( -1, int.Parse( button.name ), -1, ref info ) );
    }

    /// <summary>
    /// Follows the same buy-or-commit rule as GetOutfitBuyButton, but for accessories.
    /// </summary>
    private void GetAccessoriesBuyButton( GameObject button )
    {
      if ( button.transform.FindChild( "buy_btn" ).FindChild( "buy_txt" ).GetComponent<Text>().text.ToUpper() == "BUY" )
      {
        EditAvatarOutfitInfo unpaid = defaultInfo;
        root.invokeEventListener( new EditAvtarDefaultCodeEvent( -1, int.Parse( button.name ), -1, ref unpaid,true ) );
      }
      else
      {
        root.invokeEventListener( new EditAvtarDefaultCodeEvent( -1, int.Parse( button.name ), -1, ref defaultInfo, false ) );
        button.transform.FindChild( "buy_btn" ).gameObject.SetActive( false );
      }
    }

    /// <summary>
    /// Scans the whole container by name, so the price-sorted sibling order does not matter.
    /// </summary>
    private void ChangeHatAndGlassFocus( string name )
    {
      for ( int i = 0; i < accessoriesContainer.transform.childCount; i++ )
      {
        GameObject accessoryButton = accessoriesContainer.transform.GetChild( i ).gameObject;
        if ( accessoryButton.name == name )
        {
          accessoryButton.GetComponent<Image>().overrideSprite = itemBase[1];
          accessoryButton.transform.FindChild( "buy_btn" ).gameObject.SetActive( true );
        }
        else
        {
          accessoryButton.GetComponent<Image>().overrideSprite = itemBase[0];
          accessoryButton.transform.FindChild( "buy_btn" ).gameObject.SetActive( false );
        }
      }
    }

    /// <summary>
    /// Starts scanning at child position 7. After sortAccessories, position does not match the
    /// group, so this only affects children from that position onward.
    /// </summary>
    private void ChangeGlassFocus( string name )
    {
      for ( int i = GLASS_TYPE; i < accessoriesContainer.transform.childCount; i++ )
      {
        GameObject accessoryButton = accessoriesContainer.transform.GetChild( i ).gameObject;
        if ( accessoryButton.name == name )
        {
          accessoryButton.GetComponent<Image>().overrideSprite = itemBase[1];
          accessoryButton.transform.FindChild( "buy_btn" ).gameObject.SetActive( true );
        }
        else
        {
          accessoryButton.GetComponent<Image>().overrideSprite = itemBase[0];
          accessoryButton.transform.FindChild( "buy_btn" ).gameObject.SetActive( false );
        }
      }
    }

    /// <summary>
    /// The same scan by name as ChangeHatAndGlassFocus, used when genderBit is not 0.
    /// </summary>
    private void ChangeHairFocus( string name )
    {
      for ( int i = 0; i < accessoriesContainer.transform.childCount; i++ )
      {
        GameObject accessoryButton = accessoriesContainer.transform.GetChild( i ).gameObject;
        if ( accessoryButton.name == name )
        {
          accessoryButton.GetComponent<Image>().overrideSprite = itemBase[1];
          accessoryButton.transform.FindChild( "buy_btn" ).gameObject.SetActive( true );
        }
        else
        {
          accessoryButton.GetComponent<Image>().overrideSprite = itemBase[0];
          accessoryButton.transform.FindChild( "buy_btn" ).gameObject.SetActive( false );
        }
      }
    }

    /// <summary>
    /// Linear search of the owned article IDs. It returns false for an empty array and throws if
    /// the array is null.
    /// </summary>
    private bool isBought( int artId, int[] articleID )
    {
      for ( int i = 0; i < articleID.Length; i++ )
      {
        if ( artId == articleID[i] )
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// A skin click both previews and commits right away, so skins never go through the buy flow.
    /// </summary>
    private void GetSkinButton( GameObject button )
    {
      ChangeSkinFocus( button.name );
      root.invokeEventListener( new EditAvtarEvent( -1, -1, int.Parse( button.name ), ref info ) );
      GetSkinBuyButton( button );
    }

    private void GetSkinBuyButton( GameObject button )
    {
      root.invokeEventListener( new EditAvtarDefaultCodeEvent( -1, -1, int.Parse( button.name ), ref defaultInfo, false ) );
    }

    /// <summary>
    /// Only the selected swatch keeps its Image enabled, which works as a selection marker.
    /// </summary>
    private void ChangeSkinFocus( string name )
    {
      for ( int i = 0; i < skinContainer.transform.childCount; i++ )
      {
        GameObject skinButton = skinContainer.transform.GetChild( i ).gameObject;
        if ( skinButton.name == name )
        {
          skinButton.GetComponent<Image>().enabled = true;
        }
        else
        {
          skinButton.GetComponent<Image>().enabled = false;
        }
      }
    }

    // Structure containing all profile information needed for the EditAvtar Manager Object
    public struct EditAvatarOutfitInfo : UIInfo
    {
      /// <summary>
      /// Built by SetEditInfo from the article arrays and the sprite sheets in Resources.
      /// </summary>
      public EditAvtarInfo editInfo;

      public AvatarArticle[] dress;
      public AvatarArticle[] skin;
      public AvatarArticle[] accessory_1;
      public AvatarArticle[] accessory_2;

      /// <summary>
      /// Two '#'-terminated halves joined by ','. The events keep this full pair here between
      /// calls.
      /// </summary>
      public string code;
      /// <summary>
      /// Filled by the event constructors with the two halves of code.
      /// </summary>
      public string[] m_f;

      /// <summary>
      /// 0 selects the first half of code, and any other value selects the second.
      /// </summary>
      public int genderBit;

      /// <summary>
      /// Article IDs the user owns. isBought compares them with AvatarArticle.articleID.
      /// </summary>
      public int[] articleOwned;
      public bool isPurchased;

      public UserProfileInfo ProfileInfo;

      /// <summary>
      /// All display data is derived from the article arrays when the struct is built, so
      /// getEditAvtarInfo needs no further setup.
      /// </summary>
      public EditAvatarOutfitInfo( int genderBit, string code, AvatarArticle[] dress, AvatarArticle[] skin, AvatarArticle[] accessory_1, AvatarArticle[] accessory_2,
                                  int[] articleOwned, bool isPurchased, UserProfileInfo ProfileInfo )
      {
        this.genderBit = genderBit;
        this.code = code;
        m_f = new string[2];
        this.dress = dress;
        this.skin = skin;
        this.accessory_1 = accessory_1;
        this.accessory_2 = accessory_2;
        this.articleOwned = articleOwned;
        this.isPurchased = isPurchased;
        this.ProfileInfo = ProfileInfo;

        // A struct constructor can call an instance method only after every field is assigned.
        // That is why editInfo is given a blank value before SetEditInfo runs.
        editInfo = new EditAvtarInfo();
        SetEditInfo();
      }

      /// <summary>
      /// Builds editInfo: sprites loaded from Resources, prices copied from the article arrays, and
      /// skin colours taken from fixed tables.
      /// </summary>
      private void SetEditInfo()
      {
        Sprite[] suits = new Sprite[dress.Length];
        Color[] skin = new Color[this.skin.Length];
        Sprite[] accessories_1 = new Sprite[accessory_1.Length];
        Sprite[] accessories_2 = new Sprite[accessory_2.Length];

        int[] suitPrice = new int[dress.Length];
        int[] accessoriesPrice_1 = new int[accessory_1.Length];
        int[] accessoriesPrice_2 = new int[accessory_2.Length];

        // With genderBit 0, three sprite sheets replace the arrays allocated above. The other
        // branch loads one hair sheet and splits it between the two groups.
        if ( genderBit == 0 )
        {
          suits = Resources.LoadAll<Sprite>( "suite_stripe" );
          accessories_1 = Resources.LoadAll<Sprite>( "hat_stripe" );
          accessories_2 = Resources.LoadAll<Sprite>( "glass_stripe" );
        }
        else
        {
          suits = Resources.LoadAll<Sprite>( "girl_dress_stripe" );
          Sprite[] hair = Resources.LoadAll<Sprite>( "girl_hair_stripe" );
          // Sprites 8 and 9 go to the first group and sprites 0 to 7 to the second. Array.Copy
          // throws unless the hair sheet has at least 10 sprites, accessory_1 has at least 2
          // entries and accessory_2 has at least 8.
          Array.Copy( hair, 8, accessories_1, 0, 2 );
          Array.Copy( hair, accessories_2, 8 );
        }

        // Prices keep the order of the article arrays, which is what GetSortedOutfits and the name
        // indices expect.
        for ( int i = 0; i < dress.Length; i++ )
        {
          suitPrice[i] = dress[i].price;
        }

        for ( int i = 0; i < this.skin.Length; i++ )
        {
          // Byte components are divided by 255 because Color takes values from 0 to 1. genderBit 0
          // defines four colours and other values define three. Any extra skin index keeps the
          // default Color, which has every component at 0.
          if ( genderBit == 0 )
          {
            switch ( i )
            {
              case 0:
                skin[i] = new Color( 195f / 255f, 155f / 255f, 129f / 255f );
                break;

              case 1:
                skin[i] = new Color( 221f / 255f, 153f / 255f, 141f / 255f );
                break;

              case 2:
                skin[i] = new Color( 218f / 255f, 172f / 255f, 155f / 255f );
                break;

              case 3:
                skin[i] = new Color( 119f / 255f, 74f / 255f, 53f / 255f );
                break;
            }
          }
          else
          {
            switch ( i )
            {
              case 0:
                skin[i] = new Color( 228f / 255f, 175f / 255f, 144f / 255f );
                break;

              case 1:
                skin[i] = new Color( 222f / 255f, 165f / 255f, 138f / 255f );
                break;
              
              case 2:
                skin[i] = new Color( 165f / 255f, 120f / 255f, 91f / 255f );
                break;
            }
          }
        }

        for ( int i = 0; i < accessory_1.Length; i++ )
        {
          accessoriesPrice_1[i] = accessory_1[i].price;
        }

        for ( int i = 0; i < accessory_2.Length; i++ )
        {
          accessoriesPrice_2[i] = accessory_2[i].price;
        }
        
        // Arrays are stored by reference, so sorting them later also reorders what this struct
        // holds.
        this.editInfo.suits                = suits;
        this.editInfo.skin                 = skin;
        this.editInfo.accessories_1        = accessories_1;
        this.editInfo.accessories_2        = accessories_2;
        this.editInfo.suitPrice = suitPrice;
        this.editInfo.accessoriesPrice_1   = accessoriesPrice_1;
        this.editInfo.accessoriesPrice_2   = accessoriesPrice_2;
    }

      public EditAvtarInfo getEditAvtarInfo()
      {
        return editInfo;
      }

      public string Id
      {
        get
        {
          return EDIT_AVTAR_UI_COMPONENT;
        }
      }

    } // END OF STRUCT

    /// <summary>
    /// Display data for the editor: sprites and colours with prices that match them by index. The
    /// uppercase properties only return the fields.
    /// </summary>
    public struct EditAvtarInfo : UIInfo
    {
      public Sprite[] suits;
      public Sprite[] accessories_1;
      public Sprite[] accessories_2;
      public Color[] skin;

      public int[] suitPrice;
      public int[] accessoriesPrice_1;
      public int[] accessoriesPrice_2;

      public EditAvtarInfo( Sprite[] suits, Sprite[] accessories_1, Sprite[] accessories_2, Color[] skin, 
                            int[] suitPrice, int[] accessoriesPrice_1, int[] accessoriesPrice_2 )
      {
        this.suits                = suits;
        this.accessories_1        = accessories_1;
        this.accessories_2        = accessories_2;
        this.skin                 = skin;
        this.suitPrice            = suitPrice;
        this.accessoriesPrice_1   = accessoriesPrice_1;
        this.accessoriesPrice_2   = accessoriesPrice_2;
      }

      // Getters
      public Sprite[] SUITS
      {
        get { return suits; }
      }
      public Sprite[] ACCESSORIES_1
      {
        get { return accessories_1; }
      }
      public Sprite[] ACCESSORIES_2
      {
        get { return accessories_2; }
      }
      public Color[] SKIN
      {
        get { return skin; }
      }

      public int[] SUIT_PRICE
      {
        get { return suitPrice; }
      }
      public int[] ACCESSORIES_PRICE_1
      {
        get { return accessoriesPrice_1; }
      }
      public int[] ACCESSORIES_PRICE_2
      {
        get { return accessoriesPrice_2; }
      }

      public string Id
      {
        get
        {
          return EDIT_AVTAR_INFO;
        }
      }

    } // END OF STRUCT

    /// <summary>
    /// Serializable lets Unity and JsonUtility fill these fields from data.
    /// </summary>
    [Serializable]
    public struct AvatarArticle
    {
      public int articleID;
      /// <summary>
      /// element, render and material are written into the avatar code in that order, as
      /// '#'-separated numbers.
      /// </summary>
      public int element;
      public int render;
      public int material;
      public int price;
      public string articleDesc;

      public AvatarArticle( int articleID, int element, int render, int material, int price, string articleDesc )
      {
        this.articleID    = articleID;
        this.element      = element;
        this.render       = render;
        this.material     = material;
        this.price        = price;
        this.articleDesc  = articleDesc;
      }
    }

    // Struct for when the avtar is successfylly purchased
    public struct PurchaseEvent : UIEvent
    {
      /// <summary>
      /// Fixed Id "done". updateUI raises this event when the incoming info is marked as purchased.
      /// </summary>
      public string Id
      {
        get
        {
          return "done";
        }
      }
    }

    // Struct for ediing Avtar
    public struct EditAvtarEvent : UIEvent
    {
      /// <summary>
      /// The full two-half code after the edit. Listeners read it from here.
      /// </summary>
      public string avatarCode;
      public int change;

      /// <summary>
      /// Splits info.code, works on the half that genderBit selects, and splices in the clicked
      /// item. Only the first index that is not -1 is used, in the order outfit, accessory, skin.
      /// If all three are -1, info.code is left holding only the selected half.
      /// </summary>
      public EditAvtarEvent( int currentOutfitIndex, int currentAccessoryIndex, int currentSkinIndex, ref EditAvatarOutfitInfo info )
      {
        change = -1;

        // Split on ',' gives the two halves. A code without ',' makes the m_f[1] lookups throw.
        info.m_f = info.code.Split( ',' );
        if ( info.genderBit == 0 )
        {
          info.code = info.m_f[0];
        }
        else
        {
          info.code = info.m_f[1];
        }

        // Default value for the case where no index is set.
        avatarCode = info.code;

        if ( currentOutfitIndex != -1 )
        {
          MakeCodeForDress( currentOutfitIndex, ref info );
        }
        else if ( currentAccessoryIndex != -1 )
        {
          MakeCodeForAccessory( currentAccessoryIndex, ref info );
        }
        else if ( currentSkinIndex != -1 )
        {
          MakeCodeForSkin( currentSkinIndex, ref info );
        }
      }

      #region Make Avatar Code

      /// <summary>
      /// Example with genderBit 0 and half "1#5#2#3#4#6#7#0#0#": e_2 is 8. Element 9, render 1 and
      /// material 2 give "1#" + "9#1#2" + "#4#6#7#0#0#", which is "1#9#1#2#4#6#7#0#0#".
      /// </summary>
      private void MakeCodeForDress( int outFitIndex, ref EditAvatarOutfitInfo info )
      {
        BitPosition position = new BitPosition( info.code );
        AvatarArticle property = info.dress[outFitIndex];

        int boyOrGirl = info.genderBit;
        if ( boyOrGirl == 0 )
        {

          // The fixed prefix of 2 assumes the first number has one digit, so slot 1 starts at
          // index 2. Taking the substring from e_2-1 keeps the '#' that ends slot 1.
          info.code = info.code.Substring( 0, 2 ) + property.element + "#"
                      + property.render + "#" + property.material + info.code.Substring( position.e_2 - 1 );

        }
        else
        {

          // With other genderBit values, the dress goes into slot 2, between e_2 and e_3.
          info.code = info.code.Substring( 0, position.e_2 ) + property.element + "#"
                      + property.render + "#" + property.material + info.code.Substring( position.e_3 - 1 );

        }

        if ( info.genderBit == 0 )
        {
          avatarCode = info.code + "," + info.m_f[1];
          change = BOY_DRESS_CHANGE;
        }
        else
        {
          avatarCode = info.m_f[0] + "," + info.code;
          change = GIRL_DRESS_CHANGE;
        }

        // Storing the rejoined pair back means the next event can split info.code again.
        info.code = avatarCode;
      }

      /// <summary>
      /// Skin uses slot 2 when genderBit is 0 and slot 1 otherwise, which is the reverse of the
      /// dress slots.
      /// </summary>
      private void MakeCodeForSkin( int skinIndex, ref EditAvatarOutfitInfo info )
      {
        BitPosition position = new BitPosition( info.code );
        AvatarArticle property = info.skin[skinIndex];

        int boyOrGirl = info.genderBit;
        if ( boyOrGirl == 0 )
        {

          info.code = info.code.Substring( 0, position.e_2 ) + property.element + "#" + property.render
            + "#" + property.material + info.code.Substring( position.e_3 - 1 );

        }
        else
        {
          info.code = info.code.Substring( 0, 2 ) + property.element + "#" + property.render
              + "#" + property.material + info.code.Substring( position.e_2 - 1 );
        }

        if ( info.genderBit == 0 )
        {
          avatarCode = info.code + "," + info.m_f[1];
        }
        else
        {
          avatarCode = info.m_f[0] + "," + info.code;
        }

        info.code = avatarCode;
      }

      /// <summary>
      /// Removes the group offset added by AddContentToAccessories. With genderBit 0, names 0 to 6
      /// are hats and 7 and up are glasses, for example name 9 becomes glasses index 2. With other
      /// values, names 0 and 1 are long hairs and 2 and up are short hairs.
      /// </summary>
      private void MakeCodeForAccessory( int accessoryIndex, ref EditAvatarOutfitInfo info )
      {
        int boyOrGirl = info.genderBit;
        if ( boyOrGirl == 0 )
        {
          if ( accessoryIndex <= 6 )
          {
            MakeCodeForHats( accessoryIndex, ref info );
          }
          else
          {
            MakeCodeForGlasses( accessoryIndex - GLASS_TYPE, ref info );
          }
        }
        else
        {
          if ( accessoryIndex <= 1 )
          {
            MakeCodeForLongHairs( accessoryIndex, ref info );
          }
          else
          {
            MakeCodeForShortHairs( accessoryIndex - SHORT_HAIR_TYPE, ref info );
          }
        }
      }

      /// <summary>
      /// Replaces slot 3, between e_3 and e_4. Example with half "1#5#2#3#4#6#7#0#0#": e_3 is 14
      /// and e_4 is 16. Element 12, render 3 and material 4 give "1#5#2#3#4#6#7#12#3#4#0#", which
      /// has 11 numbers.
      /// </summary>
      private void MakeCodeForHats( int hatIndex, ref EditAvatarOutfitInfo info )
      {
        BitPosition position = new BitPosition( info.code );
        AvatarArticle property = info.accessory_1[hatIndex];

        // Element 0 is written as the single number 0 with no render or material, so the code
        // shrinks by two numbers. BitPosition reads this from the number count.
        if ( property.element == 0 )
        {
          info.code = info.code.Substring( 0, position.e_3 ) + property.element + info.code.Substring( position.e_4 - 1 );
        }
        else
        {
          info.code = info.code.Substring( 0, position.e_3 ) + property.element + "#"
                       + property.render + "#" + property.material + info.code.Substring( position.e_4 - 1 );
        }

        change = BOY_HAT_CHANGE;
        // Hats are only reached with genderBit 0, so the edited half always goes first.
        avatarCode = info.code + "," + info.m_f[1];
        info.code = avatarCode;
      }

      /// <summary>
      /// Replaces slot 4, between e_4 and e_5, following the same rule as hats: element 0 becomes
      /// one number.
      /// </summary>
      private void MakeCodeForGlasses( int glassIndex, ref EditAvatarOutfitInfo info )
      {
        BitPosition position = new BitPosition( info.code );
        AvatarArticle property = info.accessory_2[glassIndex];

        if ( property.element == 0 )
        {
          info.code = info.code.Substring( 0, position.e_4 ) + property.element + info.code.Substring( position.e_5 - 1 );
        }
        else
        {
          info.code = info.code.Substring( 0, position.e_4 ) + property.element + "#"
                       + property.render + "#" + property.material + info.code.Substring( position.e_5 - 1 );
        }

        avatarCode = info.code + "," + info.m_f[1];
        info.code = avatarCode;
      }

      /// <summary>
      /// Cuts everything from slot 3 onward. It writes a full triple for slot 3 and a single 0 for
      /// slot 4, so the half ends with 11 numbers.
      /// </summary>
      private void MakeCodeForLongHairs( int longHairIndex, ref EditAvatarOutfitInfo info )
      {
        BitPosition position = new BitPosition( info.code );
        AvatarArticle property = info.accessory_1[longHairIndex];

        info.code = info.code.Substring( 0, position.e_3 ) + property.element + "#" + property.render + "#" + property.material + "#" + 0 + "#";
        avatarCode = info.m_f[0] + "," + info.code;
        info.code = avatarCode;
      }

      private void MakeCodeForShortHairs( int shortHairIndex, ref EditAvatarOutfitInfo info )
      {
        BitPosition position = new BitPosition( info.code );
        AvatarArticle property = info.accessory_2[shortHairIndex];

        // The reverse of long hair: slot 3 becomes a single 0 and slot 4 gets the triple. The
        // substring from e_5-1 keeps the final '#'.
        info.code = info.code.Substring( 0, position.e_3 ) + 0 + "#" + property.element + "#" + property.render + "#" +
                        property.material + info.code.Substring( position.e_5 - 1 );
        avatarCode = info.m_f[0] + "," + info.code;
        info.code = avatarCode;
      }
      #endregion
      public string Id
      {
        get
        {
          return EDIT_AVTAR_EVENT;
        }
      }
    }


    // Struct for buying or using ( back to original code for privew ) avatar outfit
    public struct EditAvtarDefaultCodeEvent : UIEvent
    {
      public string avatarCode;
      public int change;
      /// <summary>
      /// Article ID of the item that was applied. Skin edits leave it at -1.
      /// </summary>
      public int artID;
      /// <summary>
      /// True when the click came from a "BUY" label. In that case the info passed in is a copy, so
      /// the committed code does not change.
      /// </summary>
      public bool isBuy;

      /// <summary>
      /// Builds the code the same way as EditAvtarEvent. It also records artID and isBuy, so
      /// listeners know which article is being bought or used.
      /// </summary>
      public EditAvtarDefaultCodeEvent( int currentOutfitIndex, int currentAccessoryIndex, int currentSkinIndex, ref EditAvatarOutfitInfo info, bool isBuy )
      {
        change = -1;
        artID = -1;
        this.isBuy = isBuy;

        info.m_f = info.code.Split( ',' );
        if ( info.genderBit == 0 )
        {
          info.code = info.m_f[0];
        }
        else
        {
          info.code = info.m_f[1];
        }

        avatarCode = info.code;

        if ( currentOutfitIndex != -1 )
        {
          MakeCodeForDress( currentOutfitIndex, ref info );
        }
        else if ( currentAccessoryIndex != -1 )
        {
          MakeCodeForAccessory( currentAccessoryIndex, ref info );
        }
        else if ( currentSkinIndex != -1 )
        {
          MakeCodeForSkin( currentSkinIndex, ref info );
        }
      }

      #region Make Avatar Code

      private void MakeCodeForDress( int outFitIndex, ref EditAvatarOutfitInfo info )
      {
        BitPosition position = new BitPosition( info.code );
        AvatarArticle property = info.dress[outFitIndex];

        // Recorded so a buy listener can charge for or mark this specific article.
        artID = property.articleID;

        int boyOrGirl = info.genderBit;
        if ( boyOrGirl == 0 )
        {

          info.code = info.code.Substring( 0, 2 ) + property.element + "#"
                      + property.render + "#" + property.material + info.code.Substring( position.e_2 - 1 );

        }
        else
        {

          info.code = info.code.Substring( 0, position.e_2 ) + property.element + "#"
                      + property.render + "#" + property.material + info.code.Substring( position.e_3 - 1 );

        }

        if ( info.genderBit == 0 )
        {
          avatarCode = info.code + "," + info.m_f[1];
          change = BOY_DRESS_CHANGE;
        }
        else
        {
          avatarCode = info.m_f[0] + "," + info.code;
          change = GIRL_DRESS_CHANGE;
        }

        info.code = avatarCode;

      }

      /// <summary>
      /// Unlike the other MakeCode methods here, this one never sets artID.
      /// </summary>
      private void MakeCodeForSkin( int skinIndex, ref EditAvatarOutfitInfo info )
      {
        BitPosition position = new BitPosition( info.code );
        AvatarArticle property = info.skin[skinIndex];

        int boyOrGirl = info.genderBit;
        if ( boyOrGirl == 0 )
        {

          info.code = info.code.Substring( 0, position.e_2 ) + property.element + "#" + property.render
            + "#" + property.material + info.code.Substring( position.e_3 - 1 );

        }
        else
        {
          info.code = info.code.Substring( 0, 2 ) + property.element + "#" + property.render
              + "#" + property.material + info.code.Substring( position.e_2 - 1 );
        }

        if ( info.genderBit == 0 )
        {
          avatarCode = info.code + "," + info.m_f[1];
        }
        else
        {
          avatarCode = info.m_f[0] + "," + info.code;
        }

        info.code = avatarCode;
      }

      private void MakeCodeForAccessory( int accessoryIndex, ref EditAvatarOutfitInfo info )
      {
        int boyOrGirl = info.genderBit;
        if ( boyOrGirl == 0 )
        {
          if ( accessoryIndex <= 6 )
          {
            MakeCodeForHats( accessoryIndex, ref info );
          }
          else
          {
            MakeCodeForGlasses( accessoryIndex - GLASS_TYPE, ref info );
          }
        }
        else
        {
          if ( accessoryIndex <= 1 )
          {
            MakeCodeForLongHairs( accessoryIndex, ref info );
          }
          else
          {
            MakeCodeForShortHairs( accessoryIndex - SHORT_HAIR_TYPE, ref info );
          }
        }
      }

      private void MakeCodeForHats( int hatIndex, ref EditAvatarOutfitInfo info )
      {
        BitPosition position = new BitPosition( info.code );
        AvatarArticle property = info.accessory_1[hatIndex];

        artID = property.articleID;

        if ( property.element == 0 )
        {
          info.code = info.code.Substring( 0, position.e_3 ) + property.element + info.code.Substring( position.e_4 - 1 );
        }
        else
        {
          info.code = info.code.Substring( 0, position.e_3 ) + property.element + "#"
                       + property.render + "#" + property.material + info.code.Substring( position.e_4 - 1 );
        }

        change = BOY_HAT_CHANGE;
        avatarCode = info.code + "," + info.m_f[1];
        info.code = avatarCode;
      }

      private void MakeCodeForGlasses( int glassIndex, ref EditAvatarOutfitInfo info )
      {
        BitPosition position = new BitPosition( info.code );
        AvatarArticle property = info.accessory_2[glassIndex];

        artID = property.articleID;
        if ( property.element == 0 )
        {
          info.code = info.code.Substring( 0, position.e_4 ) + property.element + info.code.Substring( position.e_5 - 1 );
        }
        else
        {
          info.code = info.code.Substring( 0, position.e_4 ) + property.element + "#"
                       + property.render + "#" + property.material + info.code.Substring( position.e_5 - 1 );
        }

        avatarCode = info.code + "," + info.m_f[1];
        info.code = avatarCode;
      }

      private void MakeCodeForLongHairs( int longHairIndex, ref EditAvatarOutfitInfo info )
      {
        BitPosition position = new BitPosition( info.code );
        AvatarArticle property = info.accessory_1[longHairIndex];

        artID = property.articleID;
        info.code = info.code.Substring( 0, position.e_3 ) + property.element + "#" + property.render + "#" + property.material + "#" + 0 + "#";
        avatarCode = info.m_f[0] + "," + info.code;
        info.code = avatarCode;
      }

      private void MakeCodeForShortHairs( int shortHairIndex, ref EditAvatarOutfitInfo info )
      {
        BitPosition position = new BitPosition( info.code );
        AvatarArticle property = info.accessory_2[shortHairIndex];

        artID = property.articleID;
        info.code = info.code.Substring( 0, position.e_3 ) + 0 + "#" + property.element + "#" + property.render + "#" +
                        property.material + info.code.Substring( position.e_5 - 1 );
        avatarCode = info.m_f[0] + "," + info.code;
        info.code = avatarCode;
      }
      #endregion
      public string Id
      {
        get
        {
          return EDIT_AVTAR_DEFAULT_CODE_EVENT;
        }
      }
    }


    // Struct which helps in splitting Avatar code to get appropriate index of elemets
    public struct BitPosition
    {
      /// <summary>
      /// Start offset of each slot in one half. e_5 is the offset just after slot 4, which is the
      /// end of the half when it ends with '#'.
      /// </summary>
      public int e_1;
      public int e_2;
      public int e_3;
      public int e_4;
      public int e_5;

      /// <summary>
      /// 1 when slot 3 or slot 4 holds a full triple, and 0 when it holds the single number 0.
      /// </summary>
      public int val_3;
      public int val_4;


      /// <summary>
      /// e_1 is fixed at 2, which assumes the first number has one digit. The other fields must be
      /// assigned before setBits can be called.
      /// </summary>
      public BitPosition( string code )
      {
        e_1 = 2;
        e_2 = e_3 = e_4 = e_5 = 0;
        val_3 = val_4 = 0;
        setBits( code );
      }

      /// <summary>
      /// Counts the numbers in the half, and from that count works out which of slots 3 and 4 are
      /// full triples and which are a single 0.
      /// </summary>
      private void setBits( string code )
      {
        string[] temp = code.Split( '#' );
        string[] splitCode = new string[temp.Length - 1];
        // The piece after the last '#' is dropped. It is empty when the half ends with '#', as the
        // MakeCode methods produce.
        Array.Copy( temp, splitCode, temp.Length - 1 );

        int[] splitCodeVal = new int[splitCode.Length];
        int[] bitLen = new int[splitCode.Length];

        for ( int i = 0; i < splitCode.Length; i++ )
        {
          splitCodeVal[i] = int.Parse( splitCode[i] );
          // The length of each number in characters. This assumes each number is between 0 and 99.
          // int.Parse throws on any piece that is not numeric.
          if ( splitCodeVal[i] < 10 )
          {
            bitLen[i] = 1;
          }
          else
          {
            bitLen[i] = 2;
          }
        }

        // Thirteen numbers means slots 3 and 4 are both triples. The offset of number n is the sum
        // of the first n lengths plus n separators.
        if ( splitCode.Length == 13 )
        {
          val_3 = val_4 = 1;
          e_2 = getSum( bitLen, 4 ) + 4;
          e_3 = getSum( bitLen, 7 ) + 7;
          e_4 = getSum( bitLen, 10 ) + 10;
          e_5 = getSum( bitLen, 13 ) + 13;
        }
        else if ( splitCode.Length == 11 )
        {
          // Eleven numbers means one of slots 3 and 4 is a single 0, and number 7 shows which one.
          // Example: in "1#5#2#3#4#6#7#12#3#4#0#", number 7 is 12, so slot 3 is the triple and e_5
          // is e_4+2.
          if ( splitCodeVal[7] == 0 )
          {
            val_3 = 0;
            val_4 = 1;
            e_2 = getSum( bitLen, 4 ) + 4;
            e_3 = getSum( bitLen, 7 ) + 7;
            e_4 = e_3 + 2;
            e_5 = getSum( bitLen, 11 ) + 11;
          }
          else
          {
            val_3 = 1;
            val_4 = 0;
            e_2 = getSum( bitLen, 4 ) + 4;
            e_3 = getSum( bitLen, 7 ) + 7;
            e_4 = getSum( bitLen, 10 ) + 10;
            e_5 = e_4 + 2;
          }
        }
        else if ( splitCode.Length == 9 )
        {
          // Nine numbers means both slots are single numbers, so val_3 and val_4 stay 0. Any other
          // count leaves e_2 to e_5 at 0.
          e_2 = getSum( bitLen, 4 ) + 4;
          e_3 = getSum( bitLen, 7 ) + 7;
          e_4 = e_3 + 2;
          e_5 = getSum( bitLen, 9 ) + 9;
        }
      }

      /// <summary>
      /// Sums the lengths of the first pos numbers, which is the character count before number pos
      /// excluding the separators.
      /// </summary>
      private int getSum( int[] bitLen, int pos )
      {
        int count = 0;
        for ( int i = 0; i < pos; i++ )
        {
          count += bitLen[i];
        }
        return count;
      }
    }// END OF STRUCT (which helps in splitting Avatar code to get appropriate index of elemets)

    /// <summary>
    /// Its Id is the button constant itself, such as BACK_BUTTON, so it carries no data beyond
    /// which button was clicked.
    /// </summary>
    public struct EditAvtarButtonClickedEvent : UIEvent
    {
      private string currntButtonClicked;

      public EditAvtarButtonClickedEvent( string whichButton )
      {
        currntButtonClicked = whichButton;
      }

      public string Id
      {
        get
        {
          return currntButtonClicked;
        }
      }
    }

    #region Button Events From Unity

    /// <summary>
    /// Clears the lists before the event and before hiding, so returning to the screen always
    /// requires a new updateUI call.
    /// </summary>
    public void OnClickBackButton()
    {
      DestroyChildren();
      root.invokeEventListener( new EditAvtarButtonClickedEvent( BACK_BUTTON ) );
      gameObject.SetActive( false );
    }

    public void OnClickMaleBtn()
    {
      root.invokeEventListener( new EditAvtarButtonClickedEvent( MALE ) );
    }

    public void OnClickFemaleBtn()
    {
      root.invokeEventListener( new EditAvtarButtonClickedEvent( FEMALE ) );
    }

    public void OnClickBuyBtn()
    {
      root.invokeEventListener( new EditAvtarButtonClickedEvent( BUY_BTN ) );
    }

    public void OnClickReset()
    {
      root.invokeEventListener( new EditAvtarButtonClickedEvent( RESET_BUTTON ) );
    }

    #endregion
  }
}
