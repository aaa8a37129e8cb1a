/*
 * Runs the garage sub-menu, where the player picks a bike, picks its color, reads its
 * specification and moves to other menus. Button handlers write each choice into
 * Modules.Module.Stages.Data and the preferences, tell bikesParent to update the shown bike, then
 * rewrite the menu's selection and spec texts from that stored data. There are three tab drawers:
 * bike select, Lagenda colors and LC135 colors. Each is an Animator played by state name, and its
 * UIButtonTabDrawer button records whether it is open. The specs table animates open and closed
 * together with the drawers. Language, canvas-refresh and camera-drag events are handled only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every serialized reference starts as null and must be assigned in the Inspector, because the
/// handlers dereference them without checks.
/// </summary>
public class UISubMenuGarage : MonoBehaviour {
    [SerializeField] private Text textGarageHeader = null;
    [SerializeField] private Button buttonGarageClose = null;
    [SerializeField] private Button buttonGarageRace = null;
    [SerializeField] private Button buttonGarageTeam = null;
    [SerializeField] private Text textBikeSpecsAnnounce = null;
    [SerializeField] private Button buttonBikeSpecsAnnounce = null;
    /// <summary>
    /// The bike-select drawer plays the states MenuSelect_open, MenuSelect_close and
    /// MenuSelect_standby.
    /// </summary>
    [SerializeField] private Animator bikeTabDrawer = null;
    /// <summary>
    /// The handlers test this button's isOpen flag, not the Animator state, to choose between
    /// playing open and close.
    /// </summary>
    [SerializeField] private UIButtonTabDrawer buttonBikeSelect = null;
    /// <summary>
    /// OnBikeSelect matches the clicked item against these three references by identity, and
    /// OnCanvasRefresh sets their lock state and tint.
    /// </summary>
    [SerializeField] private UIButtonTabDrawerItem buttonBikeLagenda = null;
    [SerializeField] private UIButtonTabDrawerItem buttonBikeLC135 = null;
    [SerializeField] private UIButtonTabDrawerItem buttonBikePetronas = null;
    /// <summary>
    /// This drawer sits in its standby state while the Lagenda drawer is offered and in its hidden
    /// state otherwise, as chosen by Init, OnBikeSelect and HideTabDrawers.
    /// </summary>
    [SerializeField] private Animator colorLagendaTabDrawer = null;
    [SerializeField] private UIButtonTabDrawer buttonLagendaColors = null;
    /// <summary>
    /// OnCanvasRefresh tints these swatches, and swatch N pairs with buttonLagendaColorN in
    /// OnColorSelect.
    /// </summary>
    [SerializeField] private Image imageLagendaColor1 = null;
    [SerializeField] private Image imageLagendaColor2 = null;
    [SerializeField] private Image imageLagendaColor3 = null;
    [SerializeField] private Image imageLagendaColor4 = null;
    [SerializeField] private Button buttonLagendaColor1 = null;
    [SerializeField] private Button buttonLagendaColor2 = null;
    [SerializeField] private Button buttonLagendaColor3 = null;
    [SerializeField] private Button buttonLagendaColor4 = null;
    [SerializeField] private Animator colorLC135TabDrawer = null;
    [SerializeField] private UIButtonTabDrawer buttonLC135Colors = null;
    [SerializeField] private Image imageLC135Color1 = null;
    [SerializeField] private Image imageLC135Color2 = null;
    [SerializeField] private Image imageLC135Color3 = null;
    [SerializeField] private Button buttonLC135Color1 = null;
    [SerializeField] private Button buttonLC135Color2 = null;
    [SerializeField] private Button buttonLC135Color3 = null;
    /// <summary>
    /// bikesParent is called after the stage data changes, so the bike shown in the scene follows
    /// the stored bike class and color.
    /// </summary>
    [SerializeField] private BikesParent bikesParent = null;
    /// <summary>
    /// The specs table opens with whichever drawer opens and closes with it.
    /// </summary>
    [SerializeField] private Animator bikeSpecsTable = null;
    [SerializeField] private Text textBikeName = null;
    [SerializeField] private Text textBikeDisclaimer = null;
    [SerializeField] private Text textBikeType = null;
    [SerializeField] private Text textBikeDisp = null;
    [SerializeField] private Text textBikeCarb = null;
    [SerializeField] private Text textBikeTorque = null;
    [SerializeField] private Text textBikeTrans = null;
    /// <summary>
    /// SetMenuBikeSpecification rewrites these detail texts for the current bike; the caption texts
    /// above them change only on a language change.
    /// </summary>
    [SerializeField] private Text textBikeTypeDetail = null;
    [SerializeField] private Text textBikeDispDetail = null;
    [SerializeField] private Text textBikeCarbDetail = null;
    [SerializeField] private Text textBikeTorqueDetail = null;
    [SerializeField] private Text textBikeTransDetail = null;

    /// <summary>
    /// Start fetches this from the same GameObject, and OnClick needs it to switch menus, so a
    /// click before Start runs would hit null.
    /// </summary>
    private UIMenuMain parent;

    /// <summary>
    /// These subscriptions pair with the unsubscriptions in OnDisable, so re-enabling the component
    /// never adds a handler twice and a disabled menu ignores the events.
    /// </summary>
    private void OnEnable() {
        Managers.LanguageManager.OnLanguageChanged += OnLanguageChanged;
        Managers.CanvasManager.OnCanvasRefresh += OnCanvasRefresh;
        CameraDrag.OnCameraDrag += OnCameraDrag;
    }

    private void OnDisable() {
        Managers.LanguageManager.OnLanguageChanged -= OnLanguageChanged;
        Managers.CanvasManager.OnCanvasRefresh -= OnCanvasRefresh;
        CameraDrag.OnCameraDrag -= OnCameraDrag;
    }

    private void Start() {
        parent = gameObject.GetComponent<UIMenuMain>();
    }

    /// <summary>
    /// Init puts the color drawers into their resting states for the stored bike, using the same
    /// mapping as OnBikeSelect; it leaves the bike drawer and the specs table as they are.
    /// </summary>
    public void Init() {
        if (Modules.Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.Lagenda) {
            colorLagendaTabDrawer.Play("MenuLagendaColors_standby");
            colorLC135TabDrawer.Play("MenuLC135Colors_hidden");
            buttonLagendaColors.interactable = true;
        } else if (Modules.Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.LC135) {
            colorLC135TabDrawer.Play("MenuLC135Colors_standby");
            colorLagendaTabDrawer.Play("MenuLagendaColors_hidden");
            buttonLagendaColors.interactable = true;
        } else if (Modules.Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.Petronas) {
            colorLagendaTabDrawer.Play("MenuLagendaColors_standby");
            colorLC135TabDrawer.Play("MenuLC135Colors_hidden");
            buttonLagendaColors.interactable = false;
        }
    }

    /// <summary>
    /// Close, Race and Team share one sequence: play a sound, switch menu through parent, snap the
    /// drawers shut, then save the stage data. Close gets the back sound. Every other button,
    /// buttonBikeSpecsAnnounce included, gets the change sound through the else branch. The
    /// announce check sits outside the chain, so it runs after that sound.
    /// </summary>
    public void OnClick(Button button) {
        if (button == buttonGarageClose) {
            Managers.Manager.Audio.PlayMenuBack();
            parent.ShowParent();
            HideTabDrawers();
            Modules.Module.Stages.Save();
        } else {
            Managers.Manager.Audio.PlayMenuChange();
            if (button == buttonGarageRace) {
                parent.ShowRace();
                HideTabDrawers();
                Modules.Module.Stages.Save();
            } else if (button == buttonGarageTeam) {
                parent.ShowTeam();
                HideTabDrawers();
                Modules.Module.Stages.Save();
            }
        }
        if (button == buttonBikeSpecsAnnounce) {
            Modules.Module.Social.OpenRalleriaWebsite();
        }
    }

    /// <summary>
    /// Each drawer button toggles its own drawer. Opening the bike drawer first closes any open
    /// color drawer, and opening a color drawer first closes the bike drawer. For example, with the
    /// bike drawer open, a click on Lagenda colors plays MenuSelect_close, then
    /// MenuLagendaColors_open, then MenuBikeSpecs_open.
    /// </summary>
    public void OnClickTabDrawer(UIButtonTabDrawer button) {
        Managers.Manager.Audio.PlayMenuTabDrawer();
        if (button == buttonBikeSelect) {
            if (buttonBikeSelect.isOpen) {
                bikeTabDrawer.Play("MenuSelect_close");
                buttonBikeSelect.Close();
                bikeSpecsTable.Play("MenuBikeSpecs_close");
            }
            else {
                if (buttonLagendaColors.isOpen) {
                    colorLagendaTabDrawer.Play("MenuLagendaColors_close");
                    buttonLagendaColors.Close();
                }
                if (buttonLC135Colors.isOpen) {
                    colorLC135TabDrawer.Play("MenuLC135Colors_close");
                    buttonLC135Colors.Close();
                }
                bikeTabDrawer.Play("MenuSelect_open");
                buttonBikeSelect.Open();
                bikeSpecsTable.Play("MenuBikeSpecs_open");
            }
        } else if (button == buttonLagendaColors) {
            if (buttonLagendaColors.isOpen) {
                colorLagendaTabDrawer.Play("MenuLagendaColors_close");
                buttonLagendaColors.Close();
                bikeSpecsTable.Play("MenuBikeSpecs_close");
            }
            else {
                if (buttonBikeSelect.isOpen) {
                    bikeTabDrawer.Play("MenuSelect_close");
                    buttonBikeSelect.Close();
                }
                colorLagendaTabDrawer.Play("MenuLagendaColors_open");
                buttonLagendaColors.Open();
                bikeSpecsTable.Play("MenuBikeSpecs_open");
            }
        } else if (button == buttonLC135Colors) {
            if (buttonLC135Colors.isOpen) {
                colorLC135TabDrawer.Play("MenuLC135Colors_close");
                buttonLC135Colors.Close();
                bikeSpecsTable.Play("MenuBikeSpecs_close");
            }
            else {
                if (buttonBikeSelect.isOpen) {
                    bikeTabDrawer.Play("MenuSelect_close");
                    buttonBikeSelect.Close();
                }
                colorLC135TabDrawer.Play("MenuLC135Colors_open");
                buttonLC135Colors.Open();
                bikeSpecsTable.Play("MenuBikeSpecs_open");
            }
        }
    }

    public void OnBikeSelect(UIButtonTabDrawerItem button) {
        // A locked bike only plays the locked sound; no data, drawer or model changes.
        if (button.isLocked == true) {
            Managers.Manager.Audio.PlayMenuLocked();
        } else {
            Managers.Manager.Audio.PlayMenuClick();
            if (button == buttonBikeLagenda) {
                // The preference and the stage data both take the new class, and SaveBikeClass
                // below persists the preference side.
                Managers.Manager.Preference.Data.CurrentBikeClass = UIGlobals.BikeClass.Lagenda;
                Modules.Module.Stages.ChangeBike(UIGlobals.BikeClass.Lagenda);
                // This restores the color last picked for Lagenda. For example, pick LC135 Blue,
                // switch to Lagenda, then back to LC135, and ChangeBikeColor receives LC135_Blue
                // again.
                Modules.Module.Stages.ChangeBikeColor(Modules.Module.Stages.Data.PreviousLagendaColor);
                colorLagendaTabDrawer.Play("MenuLagendaColors_standby");
                colorLC135TabDrawer.Play("MenuLC135Colors_hidden");
                buttonLagendaColors.interactable = true;
            } else if (button == buttonBikeLC135) {
                Managers.Manager.Preference.Data.CurrentBikeClass = UIGlobals.BikeClass.LC135;
                Modules.Module.Stages.ChangeBike(UIGlobals.BikeClass.LC135);
                Modules.Module.Stages.ChangeBikeColor(Modules.Module.Stages.Data.PreviousLC135Color);
                colorLC135TabDrawer.Play("MenuLC135Colors_standby");
                colorLagendaTabDrawer.Play("MenuLagendaColors_hidden");
                buttonLagendaColors.interactable = true;
            } else if (button == buttonBikePetronas) {
                Managers.Manager.Preference.Data.CurrentBikeClass = UIGlobals.BikeClass.Petronas;
                Modules.Module.Stages.ChangeBike(UIGlobals.BikeClass.Petronas);
                // Petronas always gets one fixed color, and the color drawer button is made
                // non-interactable.
                Modules.Module.Stages.ChangeBikeColor(UIGlobals.BikeColors.Petronas);
                colorLagendaTabDrawer.Play("MenuLagendaColors_standby");
                colorLC135TabDrawer.Play("MenuLC135Colors_hidden");
                buttonLagendaColors.interactable = false;
            }
            // These steps need the new bike already stored: refresh the scene model, save the
            // class, mark the chosen item, rewrite the spec texts, then update the canvas
            // highlight.
            bikesParent.ChangeBikeClass();
            Managers.Manager.Preference.SaveBikeClass();
            SetMenuSelectedBike();
            SetMenuBikeSpecification();
            Managers.Manager.Canvas.SetCurrentHilight();
        }
    }

    /// <summary>
    /// OnColorSelect writes the same value to CurrentBikeColor and to the per-bike "previous"
    /// color, which OnBikeSelect reads when that bike is chosen again. A button matching none of
    /// the seven leaves the data unchanged, but the click sound and the refreshes below still run.
    /// </summary>
    public void OnColorSelect(Button button) {
        Managers.Manager.Audio.PlayMenuClick();
        if (button == buttonLagendaColor1) {
            Modules.Module.Stages.Data.CurrentBikeColor = UIGlobals.BikeColors.Lagenda_Orange;
            Modules.Module.Stages.Data.PreviousLagendaColor = UIGlobals.BikeColors.Lagenda_Orange;
        } else if (button == buttonLagendaColor2) {
            Modules.Module.Stages.Data.CurrentBikeColor = UIGlobals.BikeColors.Lagenda_Red;
            Modules.Module.Stages.Data.PreviousLagendaColor = UIGlobals.BikeColors.Lagenda_Red;
        } else if (button == buttonLagendaColor3) {
            Modules.Module.Stages.Data.CurrentBikeColor = UIGlobals.BikeColors.Lagenda_White;
            Modules.Module.Stages.Data.PreviousLagendaColor = UIGlobals.BikeColors.Lagenda_White;
        } else if (button == buttonLagendaColor4) {
            Modules.Module.Stages.Data.CurrentBikeColor = UIGlobals.BikeColors.Lagenda_ZR;
            Modules.Module.Stages.Data.PreviousLagendaColor = UIGlobals.BikeColors.Lagenda_ZR;
        } else if (button == buttonLC135Color1) {
            Modules.Module.Stages.Data.CurrentBikeColor = UIGlobals.BikeColors.LC135_Black;
            Modules.Module.Stages.Data.PreviousLC135Color = UIGlobals.BikeColors.LC135_Black;
        } else if (button == buttonLC135Color2) {
            Modules.Module.Stages.Data.CurrentBikeColor = UIGlobals.BikeColors.LC135_Blue;
            Modules.Module.Stages.Data.PreviousLC135Color = UIGlobals.BikeColors.LC135_Blue;
        } else if (button == buttonLC135Color3) {
            Modules.Module.Stages.Data.CurrentBikeColor = UIGlobals.BikeColors.LC135_Orange;
            Modules.Module.Stages.Data.PreviousLC135Color = UIGlobals.BikeColors.LC135_Orange;
        }
        bikesParent.ChangeBikeColor();
        // The spec texts are refreshed here because a color can change them: the Lagenda ZR color
        // shows the ZR specification.
        SetMenuBikeSpecification();
        Managers.Manager.Canvas.SetCurrentHilight();
    }

    private void SetMenuLockedBikes() {
        // item1, item2 and item3 of the returned Options give the Lagenda, LC135 and Petronas lock
        // states, in that order.
        Modules.Options options = Modules.Module.Stages.CurrentBikes();
        buttonBikeLagenda.Locked = options.item1;
        buttonBikeLC135.Locked = options.item2;
        buttonBikePetronas.Locked = options.item3;
    }

    /// <summary>
    /// All three items are cleared before one is marked, so at most one stays selected; if
    /// CurrentBike matches none of the three cases, none is.
    /// </summary>
    private void SetMenuSelectedBike() {
        buttonBikeLagenda.Unselected();
        buttonBikeLC135.Unselected();
        buttonBikePetronas.Unselected();
        switch (Modules.Module.Stages.Data.CurrentBike) {
            case UIGlobals.BikeClass.Lagenda: buttonBikeLagenda.Selected(); break;
            case UIGlobals.BikeClass.LC135: buttonBikeLC135.Selected(); break;
            case UIGlobals.BikeClass.Petronas: buttonBikePetronas.Selected(); break;
        } 
    }

    /// <summary>
    /// The localized key set is chosen from bike and color. For example, Lagenda with Lagenda_ZR
    /// uses the labelBikeLagendaZR_* keys, Lagenda with any other color uses labelBikeLagendaZ_*,
    /// and LC135 and Petronas each have one key set whatever the color.
    /// </summary>
    private void SetMenuBikeSpecification() {
        if (Modules.Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.Lagenda) {
            if (Modules.Module.Stages.Data.CurrentBikeColor == UIGlobals.BikeColors.Lagenda_ZR) {
                textBikeName.text = Managers.Manager.Language.GetString("labelBikeNameLagendaZR");
                textBikeTypeDetail.text = Managers.Manager.Language.GetString("labelBikeLagendaZR_Type");
                textBikeDispDetail.text = Managers.Manager.Language.GetString("labelBikeLagendaZR_Displacement");
                textBikeCarbDetail.text = Managers.Manager.Language.GetString("labelBikeLagendaZR_Carburetor");
                textBikeTorqueDetail.text = Managers.Manager.Language.GetString("labelBikeLagendaZR_Torque");
                textBikeTransDetail.text = Managers.Manager.Language.GetString("labelBikeLagendaZR_Transmission");
            } else {
                textBikeName.text = Managers.Manager.Language.GetString("labelBikeNameLagendaZ");
                textBikeTypeDetail.text = Managers.Manager.Language.GetString("labelBikeLagendaZ_Type");
                textBikeDispDetail.text = Managers.Manager.Language.GetString("labelBikeLagendaZ_Displacement");
                textBikeCarbDetail.text = Managers.Manager.Language.GetString("labelBikeLagendaZ_Carburetor");
                textBikeTorqueDetail.text = Managers.Manager.Language.GetString("labelBikeLagendaZ_Torque");
                textBikeTransDetail.text = Managers.Manager.Language.GetString("labelBikeLagendaZ_Transmission");
            }
        } else if (Modules.Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.LC135) {
            textBikeName.text = Managers.Manager.Language.GetString("labelBikeNameLC135");
            textBikeTypeDetail.text = Managers.Manager.Language.GetString("labelBikeLC135_Type");
            textBikeDispDetail.text = Managers.Manager.Language.GetString("labelBikeLC135_Displacement");
            textBikeCarbDetail.text = Managers.Manager.Language.GetString("labelBikeLC135_Carburetor");
            textBikeTorqueDetail.text = Managers.Manager.Language.GetString("labelBikeLC135_Torque");
            textBikeTransDetail.text = Managers.Manager.Language.GetString("labelBikeLC135_Transmission");
        } else if (Modules.Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.Petronas) {
            textBikeName.text = Managers.Manager.Language.GetString("labelBikeNamePetronas");
            textBikeTypeDetail.text = Managers.Manager.Language.GetString("labelBikePetronas_Type");
            textBikeDispDetail.text = Managers.Manager.Language.GetString("labelBikePetronas_Displacement");
            textBikeCarbDetail.text = Managers.Manager.Language.GetString("labelBikePetronas_Carburetor");
            textBikeTorqueDetail.text = Managers.Manager.Language.GetString("labelBikePetronas_Torque");
            textBikeTransDetail.text = Managers.Manager.Language.GetString("labelBikePetronas_Transmission");
        }
    }

    /// <summary>
    /// HideTabDrawers jumps straight to standby and hidden states with no close animation or sound,
    /// for use when leaving the garage. It then marks all three buttons closed whatever their
    /// previous state.
    /// </summary>
    private void HideTabDrawers() {
        bikeTabDrawer.Play("MenuSelect_standby");
        bikeSpecsTable.Play("MenuBikeSpecs_standby");
        if (Modules.Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.Lagenda) {
            colorLagendaTabDrawer.Play("MenuLagendaColors_standby");
            colorLC135TabDrawer.Play("MenuLC135Colors_hidden");
        } else if (Modules.Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.Petronas) {
            colorLagendaTabDrawer.Play("MenuLagendaColors_hidden");
            colorLC135TabDrawer.Play("MenuLC135Colors_hidden");
        } else if (Modules.Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.LC135) {
            colorLC135TabDrawer.Play("MenuLC135Colors_standby");
            colorLagendaTabDrawer.Play("MenuLagendaColors_hidden");
        }
        buttonBikeSelect.Close();
        buttonLagendaColors.Close();
        buttonLC135Colors.Close();
    }

    /// <summary>
    /// CloseAnyTabDrawers closes only drawers that are open, with one drawer sound and one
    /// specs-table close for each, so it does nothing when all are closed.
    /// </summary>
    private void CloseAnyTabDrawers() {
        if (buttonBikeSelect.isOpen) {
            Managers.Manager.Audio.PlayMenuTabDrawer();
            bikeTabDrawer.Play("MenuSelect_close");
            buttonBikeSelect.Close();
            bikeSpecsTable.Play("MenuBikeSpecs_close");
        }
        if (buttonLagendaColors.isOpen) {
            Managers.Manager.Audio.PlayMenuTabDrawer();
            colorLagendaTabDrawer.Play("MenuLagendaColors_close");
            buttonLagendaColors.Close();
            bikeSpecsTable.Play("MenuBikeSpecs_close");
        }
        if (buttonLC135Colors.isOpen) {
            Managers.Manager.Audio.PlayMenuTabDrawer();
            colorLC135TabDrawer.Play("MenuLC135Colors_close");
            buttonLC135Colors.Close();
            bikeSpecsTable.Play("MenuBikeSpecs_close");
        }
    }

    /// <summary>
    /// Dragging the camera closes any open drawer.
    /// </summary>
    private void OnCameraDrag() {
        CloseAnyTabDrawers();
    }

    private void OnCanvasRefresh() {
        // The lock states are applied before the selection marks and before each bike button is
        // tinted from its isLocked flag, so locked bikes show the MenuDisabled color.
        SetMenuLockedBikes();
        SetMenuSelectedBike();
        // The Race button takes the canvas's current highlight color, which OnBikeSelect and
        // OnColorSelect update.
        buttonGarageRace.gameObject.GetComponent<Image>().color = Managers.Manager.Canvas.CurrentHilight;
        buttonBikeLagenda.GetComponent<Image>().color = buttonBikeLagenda.isLocked ? UIGlobals.UIColor32.MenuDisabled : UIGlobals.UIColor32.Lagenda;
        buttonBikeLC135.GetComponent<Image>().color = buttonBikeLC135.isLocked ? UIGlobals.UIColor32.MenuDisabled : UIGlobals.UIColor32.LC135;
        buttonBikePetronas.GetComponent<Image>().color = buttonBikePetronas.isLocked ? UIGlobals.UIColor32.MenuDisabled : UIGlobals.UIColor32.Obrinor;
        imageLagendaColor1.color = UIGlobals.UIColor32.RalleriaOrange;
        imageLagendaColor2.color = UIGlobals.UIColor32.RalleriaRed;
        imageLagendaColor3.color = UIGlobals.UIColor32.RalleriaWhite;
        imageLagendaColor4.color = UIGlobals.UIColor32.RalleriaBlue;
        imageLC135Color1.color = UIGlobals.UIColor32.RalleriaBlack;
        imageLC135Color2.color = UIGlobals.UIColor32.RalleriaBlue;
        imageLC135Color3.color = UIGlobals.UIColor32.RalleriaOrange;
    }

    /// <summary>
    /// OnLanguageChanged re-reads every localized caption and calls SetMenuBikeSpecification so the
    /// detail texts switch language too.
    /// </summary>
    private void OnLanguageChanged() {
        textGarageHeader.text = Managers.Manager.Language.GetString("labelGarageHeader");
        buttonGarageRace.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonRace");
        buttonGarageTeam.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonTeam");
        textBikeSpecsAnnounce.text = Managers.Manager.Language.GetString("buttonBikeSpecsAnnounce");
        textBikeType.text = Managers.Manager.Language.GetString("labelBikeSpecs_Type");
        textBikeDisp.text = Managers.Manager.Language.GetString("labelBikeSpecs_Displacement");
        textBikeCarb.text = Managers.Manager.Language.GetString("labelBikeSpecs_Carburetor");
        textBikeTrans.text = Managers.Manager.Language.GetString("labelBikeSpecs_Transmission");
        textBikeTorque.text = Managers.Manager.Language.GetString("labelBikeSpecs_Torque");
        textBikeDisclaimer.text = Managers.Manager.Language.GetString("labelBikeSpecs_Disclaimer");
        SetMenuBikeSpecification();
        // The bike names are fixed literals rather than looked up, so they read the same in every
        // language.
        buttonBikeLagenda.GetComponentInChildren<Text>().text = "Lagenda 115Z";
        buttonBikeLC135.GetComponentInChildren<Text>().text = "135 LC";
        buttonBikePetronas.GetComponentInChildren<Text>().text = "Petronas Ralleria-CKJ";
        buttonBikeSelect.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonBikeSelect");
        // Both color drawer buttons share the buttonColorSelect caption.
        buttonLagendaColors.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonColorSelect");
        buttonLC135Colors.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonColorSelect");
    }
}
