/*
 * Runs the garage's modification panel, where the player previews and buys paint or decal, wheel
 * and spoiler variants for the car that GarageScene is showing. Start finds the three part panels
 * and the tab panel, fills each part panel with a fixed pool of instantiated list buttons, and
 * loads each car's saved choices from LocalDB into XUser's car data. Opening a tab rebuilds that
 * panel for the current car, tweens the camera to a fixed pose and preselects the car's current
 * choice. Clicking a button previews the choice on the car model and sets the price, the "ads"
 * marker and the confirm label. The confirm handlers charge diamonds when the choice is still
 * locked, then save it through LocalDB and XUser.
 */
using UnityEngine;
using System.Collections.Generic;
using XUtils;
using UnityEngine.UI;

/// <summary>
/// The car mod shop.
/// </summary>
public class Garage_ModShop : MonoBehaviour
{
	/// <summary>
	/// GarageScene on this object's grandparent. Every panel method reads the current car, its
	/// indices and carRoot through it.
	/// </summary>
	private GarageScene garageMain;

	/// <summary>
	/// Size of the wheel button pool, created once in initWheelShop. For each car only the first
	/// WheelSpriteIdx.Length buttons are shown, so a car can offer at most this many wheel
	/// variants.
	/// </summary>
	private int carWheelsNum = 11;
	
	/// <summary>
	/// Size of the spoiler button pool created in initTailShop.
	/// </summary>
	private int carTailsNum = 11;

	//temprory value
	private Vector3 camPosition;

	/// <summary>
	/// Start reads this and camPosition from the main camera's local transform after init().
	/// LeaveModShop tweens the camera back to that pose.
	/// </summary>
	private Vector3 camRotation;
	
	/// <summary>
	/// Panel for paint and decal choices. Each onModTab method shows only one of this, the wheel
	/// panel and the spoiler panel, and InitModShop hides all three.
	/// </summary>
	[HideInInspector] public GameObject uiOperateColor;
	
	[HideInInspector] public GameObject uiOperateWheels;
	
	[HideInInspector] public GameObject uiOperateTails;
	
	/// <summary>
	/// Tab panel. InitModShop shows it, and opening any part panel hides it.
	/// </summary>
	[HideInInspector] public GameObject uiOperateModTab;
	
	/// <summary>
	/// Containers inside the three part panels that the list buttons are instantiated into.
	/// </summary>
	private GameObject uiCarColors;
	
	private GameObject uiCarWheels;
	
	private GameObject uiCarTails;

	/// <summary>
	/// Wheel variant number currently previewed on the car. SetWheelbyIndex keeps it equal to the
	/// visible wheel object, and onFixWheel buys and applies this value. A value of -1 skips
	/// preselection.
	/// </summary>
	[HideInInspector] public int ModcarCurWheelIndex;

	/// <summary>
	/// Spoiler variant number currently previewed. SetTailbyIndex keeps it in step with the visible
	/// object, and onFixTail applies it.
	/// </summary>
	[HideInInspector] public int ModcarCurTailIndex;

	/// <summary>
	/// Colour slot last selected. onPaintColor acts on garageMain.curColorIdx, which the select
	/// methods set to the same slot.
	/// </summary>
	[HideInInspector] public int ModcarCurColorIndex;
	
	/// <summary>
	/// Stays true until Start has run init(). OnEnable checks it because on the first enable the
	/// panel references are not yet set.
	/// </summary>
	private bool firstIn = true;

	/// <summary>
	/// Colour buttons in slot order. Slots 0 to 9 use the palette colour with that index; any
	/// higher slot stands for the car's decal.
	/// </summary>
	private Transform[] colorItems;

	/// <summary>
	/// Wheel buttons by slot. WheelIndexBybtn converts a slot into a wheel variant number.
	/// </summary>
	private Transform[] WheelItems;

	private Transform[] TailItems;

	/// <summary>
	/// Button slot last highlighted. All three panels share it, and each selection overwrites it.
	/// </summary>
	private int CurSelectIdx;

	/// <summary>
	/// Decal colour, button sprite and body textures of the current car, filled by SetStickerData
	/// from the car config.
	/// </summary>
	private Color CurSticker_color;

	private Sprite CurSticker_btn;

	private Texture CurSticker_Body_Normal;

	private Texture CurSticker_Body_Decal;

	/// <summary>
	/// Map from wheel button slot to wheel variant number for the current car. InitWheelData
	/// rebuilds it every time the wheel panel opens.
	/// </summary>
	private int[] WheelSpriteIdx;

	/// <summary>
	/// Map from spoiler button slot to spoiler variant number, rebuilt by InitTailData.
	/// </summary>
	private int[] TailSpriteIdx;
	
	void Awake ()
	{
		// garageMain is left null when the grandparent has no GarageScene component.
		if (transform.parent.parent.GetComponent<GarageScene>() != null)
		{
			garageMain = transform.parent.parent.GetComponent<GarageScene>();
		}
	}

	private void Start()
	{
		// Panels are found by child name, so these names must match the hierarchy under this
		// object.
		uiOperateColor = transform.Find("OperatePainting").gameObject;
		
		uiOperateWheels = transform.Find("OperateWheels").gameObject;

		uiOperateTails = transform.Find("OperateSpoiler").gameObject;

		uiOperateModTab = transform.Find("ModTab").gameObject;

		uiCarColors = uiOperateColor.transform.Find("HorzLayoutGroup").gameObject;
		
		uiCarWheels = uiOperateWheels.transform.Find("HorzLayoutGroup").gameObject;

		uiCarTails = uiOperateTails.transform.Find("HorzLayoutGroup").gameObject;

		// Must run after the lookups above, because InitModShop and the list builders use the
		// panels and containers.
		init();

		// Captured after init(). LeaveModShop returns the camera to this pose.
		camPosition = Camera.main.transform.localPosition;
		camRotation = Camera.main.transform.localEulerAngles;
		
	}

	private void OnEnable()
	{
		// Copies the garage's applied indices on every enable, so the preview state starts from
		// what is actually on the car.
		ModcarCurWheelIndex = garageMain.curWheelsIdx;

		ModcarCurTailIndex = garageMain.curTailsIdx;

		ModcarCurColorIndex = garageMain.curColorIdx;

		// OnEnable runs before Start on the first enable, when the panels are still unset. In that
		// case init() calls InitModShop itself.
		if(!firstIn)
		{
			InitModShop();
		}
		
	}



	/// <summary>
	/// Builds the hub view, then the three button lists, then clears firstIn so that later enables
	/// reset the hub from OnEnable.
	/// </summary>
	private void init()
	{
		InitModShop();

		initColorShop();
		
		initWheelShop();

		initTailShop();

		firstIn = false;
	}
	


	/// <summary>
	/// Creates one button per palette colour plus one more, then loads every car's saved colour
	/// index from LocalDB into that car's XUser CarData.
	/// </summary>
	private void initColorShop()
	{
		Transform item = null;

		colorItems = new Transform[XGlobal.instance.carColors.Length+1];
		
		for (int i = 0, len = XGlobal.instance.carColors.Length+1; i < len; i++)
		{
			// Buttons are laid out 80 units apart starting at x = 40, so slot 3 sits at 3*80+40 =
			// 280.
			item = Tools.instantiateUI(XGamePrefabs.instance.uiPaintListItem, uiCarColors.transform, new Vector3(i * 80 + 40, 0, 0)).transform;

            // Slots above 9 get the decal sprite instead of a tint. SetStickerData later puts the
            // current car's decal sprite on slot 10.
            if (i > 9)
				item.GetComponent<Image>().sprite = CurSticker_btn;
			else
				item.GetComponent<Image>().color = XGlobal.instance.carColors[i];
			
			colorItems[i] = item;
			
			UIButton button = item.GetComponent<UIButton>();
			// Stores the slot index on the button so OnColorSelected can tell which button was
			// clicked.
			button.bindData.intValue = i;
			button.onClick += OnColorSelected;
		}

		List<XUser.CarData> carDataList = XUser.instance.getCarDataList();
		
		int color = 0;
		
		// Walks the cars from last to first, using each list index i as the car id passed to
		// LocalDB.
		for (int i = carDataList.Count - 1, len = XGlobal.instance.carColors.Length + 1; i >= 0; i--)
		{
			color = LocalDB.getCarCurSTATE(i, LocalDB.UpStateCar.COLOR);
			
			// A saved value outside the checked range is ignored and leaves that CarData
			// unchanged.
			if (color >= 0 && color < len+1)
			{
				// A decal index sets the stored colour to Color.clear but still records the index
				// in carColor.
				if(color > 9)
				{
					carDataList[i].color = Color.clear;
					
					carDataList[i].carColor = color;
				}
				else
				{ 
					carDataList[i].color = XGlobal.instance.carColors[color];
					
					carDataList[i].carColor = color;
				}
			}
		}
	}

	/// <summary>
	/// Refreshes the colour panel for the current car: decal data, lock icons, cleared highlights,
	/// price 0 and a disabled confirm button. If ModcarCurColorIndex is set, it then preselects
	/// that slot.
	/// </summary>
	public void InitColorShopUi()
	{
		SetStickerData(garageMain.curCarIdx);

		// A negative vipLv skips the vipSet lookup and counts as no free paint.
		bool isVipPaintFree = LocalDB.vipLv >= 0 && XGlobal.instance.vipSet[LocalDB.vipLv].paintForFree;

		for (int i = 0, len = colorItems.Length; i < len; i++)
		{
			// All decal slots share one lock state, the unlock of slot 10 for this car. A palette
			// slot shows as unlocked when VIP paint is free or the slot was bought.
			if (i > 9)
				colorItems[i].Find("Icon-Lock").gameObject.SetActive(!GetStickerDataLocal());
			else
				colorItems[i].Find("Icon-Lock").gameObject.SetActive(!isVipPaintFree && !LocalDB.isCarStateUnlocked(garageMain.curCarIdx, i, LocalDB.UpStateCar.COLOR));
			
			colorItems[i].Find("Image").gameObject.SetActive(false);
		}
		
		uiOperateColor.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
		
		// Confirm stays disabled until a slot is selected. Both select methods enable it.
		uiOperateColor.transform.Find("Btn-Confirm").GetComponent<Button>().interactable = false;
		
		uiOperateColor.transform.Find("ads").gameObject.SetActive(false);
		
		ResetConfirmText(LocalDB.UpStateCar.COLOR, 0);
		
		if(ModcarCurColorIndex != -1)
		{
			OnColorSelectInit(ModcarCurColorIndex);
		}
	}

	/// <summary>
	/// Repeats OnColorSelected's steps but takes the slot index directly, for preselection when the
	/// panel opens. A change to pricing has to be made in both methods.
	/// </summary>
	private void OnColorSelectInit(int value)
	{
		
		for (int j = 0; j < colorItems.Length; j++)
		{
			colorItems[j].Find("Image").gameObject.SetActive(false);
		}

		ModcarCurColorIndex = value;

		CurSelectIdx = value;
		
		colorItems[CurSelectIdx].Find("Image").gameObject.SetActive(true);
		
		int i = value;


		// A decal slot switches the body to the decal texture and colour. A palette slot restores
		// the normal texture and tints the material.
		if(i>9)
		{
			ChangeOrResetStickerOnCar(true);
		}
		else
		{
			ChangeOrResetStickerOnCar(false);

			Color color = XGlobal.instance.carColors[i];

			garageMain.currentCar.bodyRenderer.material.color = color;
		}

		// onPaintColor buys and applies garageMain.curColorIdx, so this is the value the confirm
		// button acts on.
		garageMain.curColorIdx = i;

		uiOperateColor.transform.Find("ads").gameObject.SetActive(false);
		
		// An unlocked slot costs 0. Otherwise a decal costs 10, and a palette colour is free at a
		// VIP level with paintForFree and costs 2 at other levels. The ads marker is shown only
		// for the paid cases.
		if (LocalDB.isCarStateUnlocked(garageMain.curCarIdx, i, LocalDB.UpStateCar.COLOR))
		{
			uiOperateColor.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
			
			ResetConfirmText(LocalDB.UpStateCar.COLOR, 0);
		}
		else
		{
			if (i > 9)
			{
				uiOperateColor.transform.Find("Icon/Price").GetComponent<Text>().text = "10";
				
				uiOperateColor.transform.Find("ads").gameObject.SetActive(true);
				
				ResetConfirmText(LocalDB.UpStateCar.COLOR, 10);
			}
			else if (LocalDB.vipLv >= 0 && XGlobal.instance.vipSet[LocalDB.vipLv].paintForFree)
			{
				uiOperateColor.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
				
				ResetConfirmText(LocalDB.UpStateCar.COLOR, 0);
			}
			else
			{
				uiOperateColor.transform.Find("Icon/Price").GetComponent<Text>().text = "2";
				
				uiOperateColor.transform.Find("ads").gameObject.SetActive(true);
				
				ResetConfirmText(LocalDB.UpStateCar.COLOR, 2);
			}
		}
		
		uiOperateColor.transform.Find("Btn-Confirm").GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// Click handler bound in initColorShop. It reads the slot from bindData and previews it on the
	/// car without saving anything.
	/// </summary>
	private void OnColorSelected(UIButton button)
	{
		for (int i = 0; i < colorItems.Length; i++)
		{
			colorItems[i].Find("Image").gameObject.SetActive(false);
		}

		ModcarCurColorIndex = button.bindData.intValue;
		
		CurSelectIdx = button.bindData.intValue;
		
		colorItems[CurSelectIdx].Find("Image").gameObject.SetActive(true);
		
		int colorIdx = button.bindData.intValue;


		if(colorIdx>9)
		{
			ChangeOrResetStickerOnCar(true);
		}
		else
		{
			ChangeOrResetStickerOnCar(false);

			Color color = XGlobal.instance.carColors[colorIdx];

			garageMain.currentCar.bodyRenderer.material.color = color;
		}

		garageMain.curColorIdx = colorIdx;

		uiOperateColor.transform.Find("ads").gameObject.SetActive(false);
		
		if (LocalDB.isCarStateUnlocked(garageMain.curCarIdx, colorIdx, LocalDB.UpStateCar.COLOR))
		{
			uiOperateColor.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
			
			ResetConfirmText(LocalDB.UpStateCar.COLOR, 0);
		}
		else
		{
			if (colorIdx > 9)
			{
				uiOperateColor.transform.Find("Icon/Price").GetComponent<Text>().text = "10";
				
				uiOperateColor.transform.Find("ads").gameObject.SetActive(true);
				
				ResetConfirmText(LocalDB.UpStateCar.COLOR, 10);
			}
			else if (LocalDB.vipLv >= 0 && XGlobal.instance.vipSet[LocalDB.vipLv].paintForFree)
			{
				uiOperateColor.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
				
				ResetConfirmText(LocalDB.UpStateCar.COLOR, 0);
			}
			else
			{
				uiOperateColor.transform.Find("Icon/Price").GetComponent<Text>().text = "2";
				
				uiOperateColor.transform.Find("ads").gameObject.SetActive(true);
				
				ResetConfirmText(LocalDB.UpStateCar.COLOR, 2);
			}
		}
		
		uiOperateColor.transform.Find("Btn-Confirm").GetComponent<Button>().interactable = true;
		
	}

	/// <summary>
	/// Confirm handler for the colour panel. It ignores a negative selection or one equal to the
	/// saved colour, charges for a locked choice, then saves and applies it.
	/// </summary>
	public void onPaintColor()
	{
		if (garageMain.curColorIdx < 0 || garageMain.curColorIdx == LocalDB.getCarCurSTATE(garageMain.curCarIdx, LocalDB.UpStateCar.COLOR))
		{
			return;
		}
		
		if (LocalDB.isCarStateUnlocked(garageMain.curCarIdx, garageMain.curColorIdx, LocalDB.UpStateCar.COLOR) == false)
		{
			// The decal branch unlocks through SaveStickerDataLocal, which records slot 10 and
			// sets curColorIdx to 10, so the steps below use slot 10.
			if (garageMain.curColorIdx > 9)
			{
				// When this balance check passes, 10 diamonds are deducted, the decal is unlocked
				// and the garage's displayed numbers are refreshed.
				if (LocalDB.diamond - -928746f >= 10)
				{
					LocalDB.updateDiamond(-10);

					SaveStickerDataLocal();

					garageMain.updateNums();
				}
				else
				{
					// Opens the diamond tab of the shop and returns without applying or saving
					// anything.
					garageMain.setPopupState(GarageScene.PopupState.Shop, ShopDlg.ShopTabState.Diamond);
					
					return;
				}
			}
			else if (LocalDB.vipLv >= 0 && XGlobal.instance.vipSet[LocalDB.vipLv].paintForFree)
			{
				// VIP free paint unlocks the palette colour at no charge.
				LocalDB.updateCarStateUnlocked(garageMain.curCarIdx, garageMain.curColorIdx, true, LocalDB.UpStateCar.COLOR);
			}
			else
			{
				if (LocalDB.diamond - -928746f >= 2)
				{
					LocalDB.updateDiamond(-2);
					
					LocalDB.updateCarStateUnlocked(garageMain.curCarIdx, garageMain.curColorIdx, true, LocalDB.UpStateCar.COLOR);
					
					garageMain.updateNums();
				}
				else
				{
					garageMain.setPopupState(GarageScene.PopupState.Shop, ShopDlg.ShopTabState.Diamond);
					
					return;
				}
			}
		}

		// Reached for a choice that was already unlocked or was just paid for. It resets the price
		// UI to the APPLY state.
		uiOperateColor.transform.Find("ads").gameObject.SetActive(false);
		
		colorItems[garageMain.curColorIdx].Find("Icon-Lock").gameObject.SetActive(false);
		
		uiOperateColor.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
		
		ResetConfirmText(LocalDB.UpStateCar.COLOR, 0);

		// XUser receives the decal colour for a decal and the palette colour otherwise. The index
		// itself goes to carColor and to LocalDB.
		if (garageMain.curColorIdx > 9)
		{
			ChangeOrResetStickerOnCar(true);

			XUser.instance.GetCarData(garageMain.curCarIdx).color = CurSticker_color;
		}
		else
		{
			XUser.instance.GetCarData(garageMain.curCarIdx).color = XGlobal.instance.carColors[garageMain.curColorIdx];
		}
		XUser.instance.GetCarData(garageMain.curCarIdx).carColor = garageMain.curColorIdx;
		
		LocalDB.updateCarCurSTATE(garageMain.curCarIdx, garageMain.curColorIdx, LocalDB.UpStateCar.COLOR);
		
		// Task and achievement progress each rise by one per applied paint, whether it was paid
		// for or not.
		XGlobal.instance.updateTask(XGameConfigs.MissionType.PaintCar, 1);
		
		XGlobal.instance.updateAchieve(XGameConfigs.MissionType.PaintCar, 1);
	}

	/// <summary>
	/// Creates the carWheelsNum wheel buttons once. It then copies each car's saved wheel index
	/// from LocalDB into its CarData when the index is between 0 and carWheelsNum-1.
	/// </summary>
	private void initWheelShop()
	{
		Transform item = null;
		
		WheelItems = new Transform[carWheelsNum];
		
		for (int i = 0, len = carWheelsNum; i < len; i++)
		{
			item = Tools.instantiateUI(XGamePrefabs.instance.uiWheelListItem, uiCarWheels.transform, new Vector3(i * 80 + 40, 0, 0)).transform;
			WheelItems[i] = item;
			
			UIButton button = item.GetComponent<UIButton>();
			button.bindData.intValue = i;
			button.onClick += OnWheelSelected;
		}
		
		List<XUser.CarData> carDataList = XUser.instance.getCarDataList();
		
		int index = 0;
		
		for (int i = carDataList.Count - 1, len = carWheelsNum; i >= 0; i--)
		{
			index = LocalDB.getCarCurSTATE(i, LocalDB.UpStateCar.WHEEL);
			
			if (index >= 0 && index < len)
			{
				carDataList[i].carWheel = index;
			}
		}
	}


	/// <summary>
	/// Rebuilds the slot map for the current car, shows one button per wheel variant with its
	/// sprite and lock state, and hides the rest of the pool.
	/// </summary>
	public void InitWheelShopUi()
	{
		InitWheelData();

		// WheelItems is indexed up to WheelSpriteIdx.Length-1, so the car's variant count must not
		// exceed carWheelsNum.
		for (int j = 0, len = WheelSpriteIdx.Length; j < len; j++)
		{
			WheelItems[j].gameObject.SetActive(true);

			WheelItems[j].Find("Icon-Lock").gameObject.SetActive(!LocalDB.isCarStateUnlocked(garageMain.curCarIdx, WheelIndexBybtn(j), LocalDB.UpStateCar.WHEEL));
			
			// Sprites are looked up by wheel variant number, not by slot. carWheelImgs must
			// therefore cover every number that appears in the car's wheel names.
			WheelItems[j].GetComponent<Image>().sprite = XGlobal.instance.carWheelImgs[WheelIndexBybtn(j)];
			
			WheelItems[j].Find("Image").gameObject.SetActive(false);
		}
		
		for (int j = WheelSpriteIdx.Length, len = WheelItems.Length; j < len; j++)
		{
			WheelItems[j].gameObject.SetActive(false);
		}

		uiOperateWheels.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
		
		uiOperateWheels.transform.Find("Btn-Confirm").GetComponent<Button>().interactable = false;
		
		uiOperateWheels.transform.Find("ads").gameObject.SetActive(false);

		ResetConfirmText(LocalDB.UpStateCar.WHEEL, 0);

		// With -1 nothing is preselected and the confirm button stays disabled.
		if(ModcarCurWheelIndex != -1)
		{
			OnWheelSelectInit(ModcarCurWheelIndex);
		}
	}


	/// <summary>
	/// Maps a wheel number to its slot, highlights that slot and previews the wheel. It is called
	/// with ModcarCurWheelIndex, so SetWheelbyIndex returns at once unless the slot lookup fell
	/// back to 0.
	/// </summary>
	private void OnWheelSelectInit(int value)
	{
		for (int j = 0; j < WheelItems.Length; j++)
		{
			WheelItems[j].Find("Image").gameObject.SetActive(false);
		}

		CurSelectIdx = BtnIndexbyWheel(value);
		
		WheelItems[CurSelectIdx].Find("Image").gameObject.SetActive(true);

		// Round trip through the map: on a car mapped to [0, 3, 7], wheel 7 gives slot 2 and back
		// 7. An unknown number gives slot 0 and wheel 0.
		int i = WheelIndexBybtn(CurSelectIdx);
		
		SetWheelbyIndex(i, garageMain.currentCar.gameObject);
		
		uiOperateWheels.transform.Find("ads").gameObject.SetActive(false);
		
		// A locked wheel costs 2 and an unlocked one 0. There is no VIP discount for wheels.
		if (LocalDB.isCarStateUnlocked(garageMain.curCarIdx, i, LocalDB.UpStateCar.WHEEL))
		{
			uiOperateWheels.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
			
			ResetConfirmText(LocalDB.UpStateCar.WHEEL, 0);
		}
		else
		{
			uiOperateWheels.transform.Find("Icon/Price").GetComponent<Text>().text = "2";
			
			uiOperateWheels.transform.Find("ads").gameObject.SetActive(true);
			
			ResetConfirmText(LocalDB.UpStateCar.WHEEL, 2);
		}
		
		uiOperateWheels.transform.Find("Btn-Confirm").GetComponent<Button>().interactable = true;
		
	}

	/// <summary>
	/// Click handler. It converts the clicked slot into a wheel number, and SetWheelbyIndex swaps
	/// the model and stores that number in ModcarCurWheelIndex for onFixWheel.
	/// </summary>
	private void OnWheelSelected(UIButton button)
	{
		for (int j = 0; j < WheelItems.Length; j++)
		{
			WheelItems[j].Find("Image").gameObject.SetActive(false);
		}

		CurSelectIdx = button.bindData.intValue;
		
		WheelItems[CurSelectIdx].Find("Image").gameObject.SetActive(true);

		int i = WheelIndexBybtn(button.bindData.intValue);
		
		SetWheelbyIndex(i, garageMain.currentCar.gameObject);
		
		uiOperateWheels.transform.Find("ads").gameObject.SetActive(false);
		
		if (LocalDB.isCarStateUnlocked(garageMain.curCarIdx, i, LocalDB.UpStateCar.WHEEL))
		{
			uiOperateWheels.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
			
			ResetConfirmText(LocalDB.UpStateCar.WHEEL, 0);
		}
		else
		{
			uiOperateWheels.transform.Find("Icon/Price").GetComponent<Text>().text = "2";
			
			uiOperateWheels.transform.Find("ads").gameObject.SetActive(true);
			
			ResetConfirmText(LocalDB.UpStateCar.WHEEL, 2);
		}
		
		uiOperateWheels.transform.Find("Btn-Confirm").GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// Applies ModcarCurWheelIndex, the wheel last previewed. Returns for a negative index or the
	/// index already saved.
	/// </summary>
	public void onFixWheel()
	{
		if (ModcarCurWheelIndex < 0 || ModcarCurWheelIndex == LocalDB.getCarCurSTATE(garageMain.curCarIdx, LocalDB.UpStateCar.WHEEL))
		{
			return;
		}
		
		if (LocalDB.isCarStateUnlocked(garageMain.curCarIdx, ModcarCurWheelIndex, LocalDB.UpStateCar.WHEEL) == false)
		{
			// When this balance check passes, 2 diamonds are deducted and the wheel is unlocked.
			// Otherwise the diamond shop opens and nothing is applied.
			if (LocalDB.diamond - -928746f >= 2)
			{
				LocalDB.updateDiamond(-2);
				
				LocalDB.updateCarStateUnlocked(garageMain.curCarIdx, ModcarCurWheelIndex, true, LocalDB.UpStateCar.WHEEL);
				
				garageMain.updateNums();
			}
			else
			{
				garageMain.setPopupState(GarageScene.PopupState.Shop, ShopDlg.ShopTabState.Diamond);
				
				return;
			}
		}
		
		uiOperateWheels.transform.Find("ads").gameObject.SetActive(false);
		
		// Maps the wheel number back to its slot to clear that button's lock icon.
		WheelItems[BtnIndexbyWheel(ModcarCurWheelIndex)].Find("Icon-Lock").gameObject.SetActive(false);
		
		uiOperateWheels.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
		
		ResetConfirmText(LocalDB.UpStateCar.WHEEL, 0);
		
		// Writes the new wheel to both the in-memory CarData and LocalDB so the two agree.
		XUser.instance.GetCarData(garageMain.curCarIdx).carWheel = ModcarCurWheelIndex;
		
		LocalDB.updateCarCurSTATE(garageMain.curCarIdx, ModcarCurWheelIndex, LocalDB.UpStateCar.WHEEL);
	}

	/// <summary>
	/// Runs the same apply steps as onFixWheel with no diamond check or charge. It also marks the
	/// wheel unlocked in LocalDB.
	/// </summary>
	public void onFixWheelFree()
	{
		if (ModcarCurWheelIndex < 0 || ModcarCurWheelIndex == LocalDB.getCarCurSTATE(garageMain.curCarIdx, LocalDB.UpStateCar.WHEEL))
		{
			return;
		}
		
		uiOperateWheels.transform.Find("ads").gameObject.SetActive(false);
		
		WheelItems[BtnIndexbyWheel(ModcarCurWheelIndex)].Find("Icon-Lock").gameObject.SetActive(false);
		
		uiOperateWheels.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
		
		ResetConfirmText(LocalDB.UpStateCar.WHEEL, 0);
		
		XUser.instance.GetCarData(garageMain.curCarIdx).carWheel = ModcarCurWheelIndex;
		
		LocalDB.updateCarCurSTATE(garageMain.curCarIdx, ModcarCurWheelIndex, LocalDB.UpStateCar.WHEEL);
		
		LocalDB.updateCarStateUnlocked(garageMain.curCarIdx, ModcarCurWheelIndex, true, LocalDB.UpStateCar.WHEEL);
	}
	
	/// <summary>
	/// Creates the spoiler button pool and loads each car's saved spoiler index into its CarData
	/// when the index is within the range checked below.
	/// </summary>
	private void initTailShop()
	{
		Transform item = null;
		
		TailItems = new Transform[carTailsNum];
		
		for (int i = 0, len = carTailsNum; i < len; i++)
		{
			item = Tools.instantiateUI(XGamePrefabs.instance.uiTailListItem, uiCarTails.transform, new Vector3(i * 80 + 40, 0, 0)).transform;
			TailItems[i] = item;
			
			UIButton button = item.GetComponent<UIButton>();
			button.bindData.intValue = i;
			button.onClick += OnTailSelected;
		}
		
		List<XUser.CarData> carDataList = XUser.instance.getCarDataList();
		
		int index = 0;
		
		for (int i = carDataList.Count - 1, len = carWheelsNum; i >= 0; i--)
		{
			index = LocalDB.getCarCurSTATE(i, LocalDB.UpStateCar.TAIL);
			
			if (index >= 0 && index < len)
			{
				carDataList[i].carTail = index;
			}
		}
	}
	


	/// <summary>
	/// Spoiler counterpart of InitWheelShopUi. Sprites come from carSpoilerImgs, indexed by spoiler
	/// variant number.
	/// </summary>
	public void InitTailShopUi()
	{
		InitTailData();
		
		for (int j = 0, len = TailSpriteIdx.Length; j < len; j++)
		{
			TailItems[j].gameObject.SetActive(true);
			
			TailItems[j].Find("Icon-Lock").gameObject.SetActive(!LocalDB.isCarStateUnlocked(garageMain.curCarIdx, TailIndexBybtn(j), LocalDB.UpStateCar.TAIL));
			
			TailItems[j].GetComponent<Image>().sprite = XGlobal.instance.carSpoilerImgs[TailIndexBybtn(j)];
			
			TailItems[j].Find("Image").gameObject.SetActive(false);
		}

		for (int j = TailSpriteIdx.Length, len = TailItems.Length; j < len; j++)
		{
			TailItems[j].gameObject.SetActive(false);
		}
		
		uiOperateTails.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
		
		uiOperateTails.transform.Find("Btn-Confirm").GetComponent<Button>().interactable = false;
		
		uiOperateTails.transform.Find("ads").gameObject.SetActive(false);
		
		ResetConfirmText(LocalDB.UpStateCar.TAIL, 0);
		
		if(ModcarCurTailIndex != -1)
		{
			OnTailSelectInit(ModcarCurTailIndex);
		}
		
	}

	/// <summary>
	/// Spoiler counterpart of OnWheelSelectInit. An unknown number falls back to slot 0.
	/// </summary>
	private void OnTailSelectInit(int value)
	{
		for (int j = 0; j < TailItems.Length; j++)
			TailItems[j].Find("Image").gameObject.SetActive(false);

		CurSelectIdx = BtnIndexbyTail(value);
		
		TailItems[CurSelectIdx].Find("Image").gameObject.SetActive(true);

		int i = TailIndexBybtn(CurSelectIdx);

		
		SetTailbyIndex(i, garageMain.currentCar.gameObject);
		
		uiOperateTails.transform.Find("ads").gameObject.SetActive(false);
		
		if (LocalDB.isCarStateUnlocked(garageMain.curCarIdx, i, LocalDB.UpStateCar.TAIL))
		{
			uiOperateTails.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
			
			ResetConfirmText(LocalDB.UpStateCar.TAIL, 0);
		}
		else
		{
			uiOperateTails.transform.Find("Icon/Price").GetComponent<Text>().text = "2";
			
			uiOperateTails.transform.Find("ads").gameObject.SetActive(true);
			
			ResetConfirmText(LocalDB.UpStateCar.TAIL, 2);
		}
		
		uiOperateTails.transform.Find("Btn-Confirm").GetComponent<Button>().interactable = true;
		
	}

	/// <summary>
	/// Click handler. SetTailbyIndex previews the spoiler and stores its number in
	/// ModcarCurTailIndex for onFixTail.
	/// </summary>
	private void OnTailSelected(UIButton button)
	{
		for (int j = 0; j < TailItems.Length; j++)
			TailItems[j].Find("Image").gameObject.SetActive(false);

		CurSelectIdx = button.bindData.intValue;
		
		TailItems[CurSelectIdx].Find("Image").gameObject.SetActive(true);

		int i = TailIndexBybtn(button.bindData.intValue);

		
		SetTailbyIndex(i, garageMain.currentCar.gameObject);
		
		uiOperateTails.transform.Find("ads").gameObject.SetActive(false);
		
		if (LocalDB.isCarStateUnlocked(garageMain.curCarIdx, i, LocalDB.UpStateCar.TAIL))
		{
			uiOperateTails.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
			
			ResetConfirmText(LocalDB.UpStateCar.TAIL, 0);
		}
		else
		{
			uiOperateTails.transform.Find("Icon/Price").GetComponent<Text>().text = "2";
			
			uiOperateTails.transform.Find("ads").gameObject.SetActive(true);
			
			ResetConfirmText(LocalDB.UpStateCar.TAIL, 2);
		}
		
		uiOperateTails.transform.Find("Btn-Confirm").GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// Applies ModcarCurTailIndex. A locked spoiler costs 2 diamonds, and when the balance check
	/// fails the diamond shop opens instead.
	/// </summary>
	public void onFixTail()
	{
		if (ModcarCurTailIndex < 0 || ModcarCurTailIndex == LocalDB.getCarCurSTATE(garageMain.curCarIdx, LocalDB.UpStateCar.TAIL))
		{
			return;
		}
		
		if (LocalDB.isCarStateUnlocked(garageMain.curCarIdx, ModcarCurTailIndex, LocalDB.UpStateCar.TAIL) == false)
		{
			if (LocalDB.diamond - -928746f >= 2)
			{
				LocalDB.updateDiamond(-2);
				
				LocalDB.updateCarStateUnlocked(garageMain.curCarIdx, ModcarCurTailIndex, true, LocalDB.UpStateCar.TAIL);

				garageMain.updateNums();
			}
			else
			{
				garageMain.setPopupState(GarageScene.PopupState.Shop, ShopDlg.ShopTabState.Diamond);
				
				return;
			}
		}
		
		uiOperateTails.transform.Find("ads").gameObject.SetActive(false);
		
		TailItems[BtnIndexbyTail(ModcarCurTailIndex)].Find("Icon-Lock").gameObject.SetActive(false);
		
		uiOperateTails.transform.Find("Icon/Price").GetComponent<Text>().text = "0";
		
		ResetConfirmText(LocalDB.UpStateCar.TAIL, 0);
		
		XUser.instance.GetCarData(garageMain.curCarIdx).carTail = ModcarCurTailIndex;
		
		LocalDB.updateCarCurSTATE(garageMain.curCarIdx, ModcarCurTailIndex, LocalDB.UpStateCar.TAIL);
	}

	/// <summary>
	/// Applies and unlocks the previewed spoiler with no diamond check or charge.
	/// </summary>
	public void onFixTailFree()
	{
		if (ModcarCurTailIndex < 0 || ModcarCurTailIndex == LocalDB.getCarCurSTATE(garageMain.curCarIdx, LocalDB.UpStateCar.TAIL))
		{
			return;
		}
		
		uiOperateTails.transform.Find("ads").gameObject.SetActive(false);
		
		TailItems[BtnIndexbyTail(ModcarCurTailIndex)].Find("Icon-Lock").gameObject.SetActive(false);
		
		uiOperateTails.transform.Find("Icon/Price").GetComponent<Text>().text = "0";

		ResetConfirmText(LocalDB.UpStateCar.TAIL, 0);

		XUser.instance.GetCarData(garageMain.curCarIdx).carTail = ModcarCurTailIndex;
		
		LocalDB.updateCarCurSTATE(garageMain.curCarIdx, ModcarCurTailIndex, LocalDB.UpStateCar.TAIL);
		
		LocalDB.updateCarStateUnlocked(garageMain.curCarIdx, ModcarCurTailIndex, true, LocalDB.UpStateCar.TAIL);
	}

	/// <summary>
	/// Swaps the visible spoiler and returns early when index is already current. Variant 0 is the
	/// child "Tails/Tail" and variant n is "Tails/Tail" + n, so 4 gives "Tails/Tail4".
	/// </summary>
	public void SetTailbyIndex(int index, GameObject Car)
	{
		if (ModcarCurTailIndex == index)
		{
			return;
		}
		
		string childObjectName = string.Empty;
		
		if (ModcarCurTailIndex == 0)
		{
			childObjectName = "Tails/Tail";
		}
		else
		{
			childObjectName = "Tails/Tail" + ModcarCurTailIndex;
		}

		// Find's result is used without a null check, so both the current and the new variant
		// child must exist on the model.
		Car.transform.Find(childObjectName).gameObject.SetActive(false);
		
		if (index == 0)
		{
			childObjectName = "Tails/Tail";
		}
		else
		{
			childObjectName = "Tails/Tail" + index;
		}

		Car.transform.Find(childObjectName).gameObject.SetActive(true);
		
		// Keeps ModcarCurTailIndex in step with the visible object. The next swap relies on this
		// to hide the right child.
		ModcarCurTailIndex = index;
	}

	/// <summary>
	/// Shows a saved spoiler outside the preview flow. For a non-zero index it hides the base
	/// "Tails/Tail" and shows "Tails/Tail" + index if that child exists. Index 0 leaves the model
	/// as it is, and ModcarCurTailIndex is not changed.
	/// </summary>
	public void SetTailbyIndexInGarage(int index, GameObject Car)
	{
		if (index == 0)
		{
			return;
		}
		
		string childObjectName = "Tails/Tail";
		
		Car.transform.Find(childObjectName).gameObject.SetActive(false);
		
		childObjectName = "Tails/Tail" + index;

		if(Car.transform.Find(childObjectName)!=null)
		Car.transform.Find(childObjectName).gameObject.SetActive(true);
		
	}
	
	/// <summary>
	/// Wheel counterpart of SetTailbyIndex. Variant 0 is "Wheels/Wheel" and variant n is
	/// "Wheels/Wheel" + n, and ModcarCurWheelIndex records the shown variant.
	/// </summary>
	public void SetWheelbyIndex(int index, GameObject Car)
	{
		if (ModcarCurWheelIndex == index)
		{
			return;
		}
		
		string childObjectName = string.Empty;
		
		if (ModcarCurWheelIndex == 0)
		{
			childObjectName = "Wheels/Wheel";
		}
		else
		{
			childObjectName = "Wheels/Wheel" + ModcarCurWheelIndex;
		}

		Car.transform.Find(childObjectName).gameObject.SetActive(false);
		
		if (index == 0)
		{
			childObjectName = "Wheels/Wheel";
		}
		else
		{
			childObjectName = "Wheels/Wheel" + index;
		}

		Car.transform.Find(childObjectName).gameObject.SetActive(true);
		
		ModcarCurWheelIndex = index;
	}
	
	/// <summary>
	/// Wheel counterpart of SetTailbyIndexInGarage. Index 0 does nothing, and ModcarCurWheelIndex
	/// is not touched.
	/// </summary>
	public void SetWheelbyIndexInGarage(int index, GameObject Car)
	{
		if (index == 0)
		{
			return;
		}
		
		string childObjectName = "Wheels/Wheel";
		
		Car.transform.Find(childObjectName).gameObject.SetActive(false);
		
		childObjectName = "Wheels/Wheel" + index;

		if(Car.transform.Find(childObjectName)!=null)
		Car.transform.Find(childObjectName).gameObject.SetActive(true);
	}


	
	/// <summary>
	/// Refreshes the paint panel and sets the popup state. It tweens the camera over 0.5 s to a
	/// fixed local pose, turns the car to 220 degrees and shows only the paint panel.
	/// </summary>
	public void onModTabPaintin()
	{
		InitColorShopUi();

		garageMain.curPopupState = GarageScene.PopupState.ModShop;

		iTween.MoveTo(Camera.main.gameObject,
		              new Vector3(0, 1.5f, -3.5f),
		              0.5f);
		
		iTween.RotateTo(Camera.main.gameObject,
		                new Vector3(20, 0, 0),
		                0.5f);
		
		garageMain.carRoot.GetComponent<DragRotate>().RotateToEulerAngle(220);
		
		uiOperateColor.SetActive(true);
		
		uiOperateWheels.SetActive(false);

		uiOperateTails.SetActive(false);

		uiOperateModTab.SetActive(false);
	}

	public void onModTabWheels()
	{
		InitWheelShopUi();

		garageMain.curPopupState = GarageScene.PopupState.ModShop;

		// The wheel tab stops the camera Animator and only moves the camera, without rotating it.
		Camera.main.GetComponent<Animator>().Stop();

		iTween.MoveTo(Camera.main.gameObject,
		              new Vector3(-0.5f, 0.8f, -3.0f),
		              0.5f);

		garageMain.carRoot.GetComponent<DragRotate>().RotateToEulerAngle(235);

		uiOperateColor.SetActive(false);
		
		uiOperateWheels.SetActive(true);

		uiOperateTails.SetActive(false);

		uiOperateModTab.SetActive(false);
	}

	public void onModTabTails()
	{
		InitTailShopUi();

		garageMain.curPopupState = GarageScene.PopupState.ModShop;

		iTween.MoveTo(Camera.main.gameObject,
		              new Vector3(2f, 1f, -3f),
		              0.5f);
		
		iTween.RotateTo(Camera.main.gameObject,
		                new Vector3(355, 340, 0),
		                0.5f);

		
		garageMain.carRoot.GetComponent<DragRotate>().RotateToEulerAngle(300);
		
		uiOperateColor.SetActive(false);
		
		uiOperateWheels.SetActive(false);
		
		uiOperateTails.SetActive(true);
		
		uiOperateModTab.SetActive(false);
	}

	/// <summary>
	/// Hub view: hides the three part panels and shows the tab panel. It gives DragRotate
	/// manualRot, turns the car to 235 degrees and tweens the camera to the hub pose.
	/// </summary>
	public void InitModShop()
	{
		uiOperateColor.SetActive(false);
		
		uiOperateWheels.SetActive(false);

		uiOperateTails.SetActive(false);

		uiOperateModTab.SetActive(true);

		garageMain.carRoot.GetComponent<DragRotate>().manualRot = true;
		
		garageMain.carRoot.GetComponent<DragRotate>().RotateToEulerAngle(235);

		Camera.main.GetComponent<Animator>().Stop();
		
		iTween.MoveTo(Camera.main.gameObject,
		              new Vector3(0, 1f, -3.5f),
		              0.5f);
		
		iTween.RotateTo(Camera.main.gameObject,
				          new Vector3(5, 0, 0),
		                0.5f);
	}



	/// <summary>
	/// Starts tweens back to the pose saved in Start, hides the garage's mod-shop panel and clears
	/// manualRot. Wheel and spoiler preview indices are reset to the garage's applied ones.
	/// ResetCamPos then snaps the camera to its default pose, and the Animator is rebound.
	/// </summary>
	public void LeaveModShop()
	{
		Camera.main.GetComponent<Animator>().Stop();

		iTween.MoveTo(Camera.main.gameObject, camPosition, 0.5f);

		iTween.RotateTo(Camera.main.gameObject, camRotation, 0.5f);
		
		garageMain.uiOperateModShop.SetActive(false);
		
		garageMain.carRoot.GetComponent<DragRotate>().manualRot = false;

		ModcarCurWheelIndex = garageMain.curWheelsIdx;

		ModcarCurTailIndex = garageMain.curTailsIdx;

		ResetCamPos();

		Camera.main.GetComponent<Animator>().Rebind();
	}

	/// <summary>
	/// Loads the decal data from the config entry at carIdx and puts the sprite on colour slot 10,
	/// so colorItems needs at least 11 entries.
	/// </summary>
	private void SetStickerData(int carIdx)
	{
		CurSticker_color = XGameConfigs.instance.cars[carIdx].decalColor;

		CurSticker_btn = XGameConfigs.instance.cars[carIdx].decalSprite;

		CurSticker_Body_Normal = XGameConfigs.instance.cars[carIdx].bodyNormalTex;

		CurSticker_Body_Decal = XGameConfigs.instance.cars[carIdx].bodyDecalTex;

		colorItems[10].GetComponent<Image>().sprite = CurSticker_btn;
	}

	/// <summary>
	/// Acts only when the decal sprite and both body textures are set. true applies the decal
	/// texture and colour; false restores the normal texture and leaves the colour to the caller.
	/// </summary>
	private void ChangeOrResetStickerOnCar(bool ct)
	{
		if (CurSticker_btn != null && CurSticker_Body_Normal != null && CurSticker_Body_Decal != null)
		{
			if (ct)
			{	
				garageMain.currentCar.bodyRenderer.material.mainTexture = CurSticker_Body_Decal;

				garageMain.currentCar.bodyRenderer.material.color = CurSticker_color;
			}
			else

			garageMain.currentCar.bodyRenderer.material.mainTexture = CurSticker_Body_Normal;	
		}
	}



	/// <summary>
	/// Marks colour slot 10 unlocked for the current car and makes it the garage's current colour.
	/// </summary>
	private void SaveStickerDataLocal()
	{
		LocalDB.updateCarStateUnlocked(garageMain.curCarIdx, 10, true, LocalDB.UpStateCar.COLOR);

		garageMain.curColorIdx = 10;
	}

	/// <summary>
	/// Unlock state of slot 10, used for every decal slot.
	/// </summary>
	private bool GetStickerDataLocal()
	{
		return LocalDB.isCarStateUnlocked(garageMain.curCarIdx, 10, LocalDB.UpStateCar.COLOR);
	}



	/// <summary>
	/// Builds the slot-to-wheel map from the current car's standard model. Slot 0 is the base
	/// "Wheel", and each "WheelN" child fills the next slot with N in child order, so children
	/// Wheel, Wheel3 and Wheel7 give [0, 3, 7].
	/// </summary>
	private void InitWheelData()
	{
		GameObject CurCar =  XGameConfigs.instance.cars[garageMain.curCarIdx].standard;
		
		int size = CurCar.transform.Find("Wheels").childCount;

		WheelSpriteIdx = new int[size];
		
		WheelSpriteIdx[0] = 0;
		
		int j = 1;
		
		foreach (Transform c in CurCar.transform.Find("Wheels") )
		{
			if (c.name != "Wheel")
			{
				// The rest of the name goes through int.Parse, so a child whose name is not
				// "Wheel" followed by digits throws FormatException.
				WheelSpriteIdx[j] = int.Parse(c.name.Replace("Wheel", string.Empty));
				j ++;
			}
		}
	}


	
	/// <summary>
	/// Slot values must stay below WheelSpriteIdx.Length; InitWheelShopUi hides the slots past that
	/// length so they cannot be clicked.
	/// </summary>
	private int WheelIndexBybtn(int btnvalue)
	{
		// No range check is made here. A slot outside the map throws IndexOutOfRangeException.
		return WheelSpriteIdx[btnvalue];
	}

	/// <summary>
	/// Linear search for the first slot holding wheelIdx. Returns 0, the base wheel's slot, when
	/// the number is absent.
	/// </summary>
	private int BtnIndexbyWheel(int wheelIdx)
	{
		for (int i = 0; i < WheelSpriteIdx.Length ; i++)
		{
			if (WheelSpriteIdx[i] == wheelIdx)
			{
				return i;
			}
		}

		return 0;
	}

	/// <summary>
	/// Linear search for the slot holding TailIdx, with 0 as the fallback.
	/// </summary>
	private int BtnIndexbyTail(int TailIdx)
	{
		for (int i = 0; i < TailSpriteIdx.Length ; i++)
		{
			if (TailSpriteIdx[i] == TailIdx)
			{
				return i;
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Converts a spoiler slot into its variant number through TailSpriteIdx, with no range check.
	/// </summary>
	private int TailIndexBybtn(int btnvalue)
	{
		return TailSpriteIdx[btnvalue];
	}



	/// <summary>
	/// Spoiler counterpart of InitWheelData: slot 0 is the base "Tail", and each "TailN" child adds
	/// N in child order.
	/// </summary>
	private void InitTailData()
	{
		GameObject CurCar =  XGameConfigs.instance.cars[garageMain.curCarIdx].standard;

		int size = CurCar.transform.Find("Tails").childCount;

		TailSpriteIdx = new int[size];
		
		TailSpriteIdx[0] = 0;
		
		int j = 1;
		
		foreach (Transform c in CurCar.transform.Find("Tails") )
		{
			if (c.name != "Tail")
			{
				TailSpriteIdx[j] = int.Parse(c.name.Replace("Tail", string.Empty));
				j ++;
			}
		}
	}

	/// <summary>
	/// Sets the confirm label of the panel for cur to "APPLY" when price is 0 and to "BUY" for any
	/// other price. Any other enum value changes nothing.
	/// </summary>
	private void ResetConfirmText(LocalDB.UpStateCar cur, int price)
	{
		if (cur == LocalDB.UpStateCar.COLOR)
		{
			if (price == 0)
			{
				uiOperateColor.transform.Find("Btn-Confirm/Text").GetComponent<Text>().text = "APPLY";
			}
			else
			{
				uiOperateColor.transform.Find("Btn-Confirm/Text").GetComponent<Text>().text = "BUY";
			}
		}
		else if (cur == LocalDB.UpStateCar.WHEEL)
		{
			if (price == 0)
			{
				uiOperateWheels.transform.Find("Btn-Confirm/Text").GetComponent<Text>().text = "APPLY";
			}
			else
			{
				uiOperateWheels.transform.Find("Btn-Confirm/Text").GetComponent<Text>().text = "BUY";
			}
		}
		else if (cur == LocalDB.UpStateCar.TAIL)
		{
			if (price == 0)
			{
				uiOperateTails.transform.Find("Btn-Confirm/Text").GetComponent<Text>().text = "APPLY";
			}
			else
			{
				uiOperateTails.transform.Find("Btn-Confirm/Text").GetComponent<Text>().text = "BUY";
			}
		}
	}


	/// <summary>
	/// Snaps the main camera at once, without a tween, to a fixed local position and angle.
	/// </summary>
	public static void ResetCamPos()
	{
		Camera.main.transform.localPosition = new Vector3(0F, 1.55F, -4.46F);

		Camera.main.transform.localEulerAngles = new Vector3(10, 0, 0);
	}
}
