// The scenes as Unity's scene files would hold them, built in code and registered with the engine
// stand-in.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each name maps to a builder that creates the scene's objects when that scene loads.
    /// </summary>
    public static void Register()
    {
        Host.Register("Loading", BuildLoading);
        Host.Register("Main", BuildMain);
        // "Wizard" loads as a scene with no objects.
        Host.Register("Wizard", () => { });
    }

    /// <summary>
    /// Panels that should stay hidden are made with Inactive, so GameObject.Find skips them and
    /// their children until something activates them.
    /// </summary>
    public static void BuildLoading()
    {
        var root = new GameObject("SceneLoader");
        var animator = root.AddComponent<Animator>();
        // AddComponent runs Awake at once on a live object, so the loader's Awake runs before any
        // of the fields below are assigned.
        var loader = root.AddComponent<SceneLoader>();
        // Null when the variable is unset. LicenseController appends "check" or "activate"
        // straight onto this value, so it must end in '/'.
        root.AddComponent<LicenseController>().serverUrl = Environment.GetEnvironmentVariable("LICENSE_SERVER_URL");
        // The "LoadScene" animation event is a plain dictionary entry: SetTrigger("LoadScene") on
        // this animator calls StartLoad directly.
        animator.events["LoadScene"] = loader.StartLoad;

        loader.LoadingSlider = Add<Slider>("LoadingSlider");
        loader.LicensePanelOk = Add<Button>("LicenseOk");
        // Starts non-interactable, so "click LicenseOk" does nothing until other code enables it.
        loader.LicensePanelOk.interactable = false;
        loader.LicensePanelOk.onClick.AddListener(loader.LicenseOkBtnClick);
        loader.LicenseText = Add<InputField>("LicenseKey");
        loader.LicenseKeyLoading = Inactive("LicenseKeyLoading");
        loader.CheckingLicenseKey = Inactive("CheckingLicenseKey");
        var internetPanel = Inactive("InternetPanel");
        // internetPanel is private, so it is set by reflection. If the field is renamed, GetField
        // returns null and SetValue throws NullReferenceException.
        typeof(SceneLoader).GetField("internetPanel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(loader, internetPanel);
        // Close is a child of the inactive panel, so it can only be found and clicked once the
        // panel is shown.
        Add<Button>("Close", internetPanel.transform).onClick.AddListener(loader.CloseApplication);
        Add<Button>("AgreeToggle").onClick.AddListener(loader.AgreeToggleChange);
        Add<Button>("LicenseCancel").onClick.AddListener(loader.LicenseCancelBtnClick);
        Add<Button>("KeyActivate").onClick.AddListener(loader.LicenseKeyTryActivateLicense);
        Add<Button>("KeyCancel").onClick.AddListener(loader.LicenseKeyCancelBtnClick);

        var dialogs = new GameObject("DialogBoxes").AddComponent<DialogBoxes>();
        dialogs.errorBox = Inactive("ErrorBox");
        dialogs.errorTitle = Add<Text>("Title", dialogs.errorBox.transform);
        dialogs.errorMessage = Add<Text>("Message", dialogs.errorBox.transform);
        // The OK button only hides the box; the title and message stay until the next
        // CallErrorBox.
        Add<Button>("ErrorOk", dialogs.errorBox.transform).onClick.AddListener(() => dialogs.errorBox.SetActive(false));
    }

    /// <summary>
    /// Each cell type is built once as a prefab from Host.Prefab and handed to the settings
    /// controller as a template. When Instantiate copies a prefab, references between its
    /// components are mapped onto the copies.
    /// </summary>
    public static void BuildMain()
    {
        var settings = new GameObject("FilterSettings").AddComponent<FilterSettingsController>();
        settings.content = Child("Content", settings.transform).transform;
        // Logs each change as "filter.field changed".
        settings.onDataChanged.AddListener((filter, field) => Console.WriteLine(filter + "." + field.fieldName + " changed"));

        var boolean = Cell<FilterSettingsBooleanCell>("BooleanCell");
        boolean.fieldName = Add<Text>("Name", boolean.transform);
        boolean.toggle = Add<Button>("Toggle", boolean.transform);
        boolean.toggle.gameObject.AddComponent<Animator>();
        boolean.toggle.onClick.AddListener(boolean.OnClick);
        settings.booleanCellPrefab = boolean;

        var color = Cell<FilterSettingsColorCell>("ColorCell");
        color.fieldName = Add<Text>("Name", color.transform);
        color.preview = Add<Image>("Preview", color.transform);
        // The preview Image also gets a Button, so clicking the colour swatch calls onColorClick.
        color.preview.gameObject.AddComponent<Button>().onClick.AddListener(color.onColorClick);
        color.hexField = Add<InputField>("Hex", color.transform);
        color.hexField.onValueChanged.AddListener(color.onInputChanged);
        settings.colorCellPrefab = color;

        var enumeration = Cell<FilterSettingsEnumCell>("EnumCell");
        enumeration.fieldName = Add<Text>("Name", enumeration.transform);
        enumeration.dropdownMenu = Add<Dropdown>("Dropdown", enumeration.transform);
        enumeration.dropdownMenu.onValueChanged.AddListener(enumeration.onDropdownChanged);
        settings.enumCellPrefab = enumeration;

        var texture = Cell<FilterSettingsTextureSelectorCell>("TextureCell");
        texture.fieldName = Add<Text>("Name", texture.transform);
        texture.dropdownMenu = Add<Dropdown>("Dropdown", texture.transform);
        settings.textureCellPrefab = texture;

        var single = Cell<FilterSettingsFloatCell>("FloatCell");
        // The float and int cells put Label, Slider and Input directly under the cell. The vector
        // cells put a set under each of the X, Y and Z children, so their paths read like
        // "X/Slider".
        single.slider = SliderWithInput(single.gameObject);
        // This cell listener sits beside the one SliderWithInput.init adds. init removes only its
        // own listeners, so this one survives a reused cell.
        single.slider.slider.onValueChanged.AddListener(single.onChangeValue);
        settings.floatCellPrefab = single;

        var integer = Cell<FilterSettingsInt32Cell>("Int32Cell");
        integer.slider = SliderWithInput(integer.gameObject);
        integer.slider.slider.onValueChanged.AddListener(integer.onChangeValue);
        settings.int32CellPrefab = integer;

        var vector2 = Cell<FilterSettingsVector2Cell>("Vector2Cell");
        vector2.xSlider = SliderWithInput(Child("X", vector2.transform));
        vector2.ySlider = SliderWithInput(Child("Y", vector2.transform));
        vector2.xSlider.slider.onValueChanged.AddListener(vector2.onChangeValueX);
        vector2.ySlider.slider.onValueChanged.AddListener(vector2.onChangeValueY);
        settings.vector2CellPrefab = vector2;

        var vector3 = Cell<FilterSettingsVector3Cell>("Vector3Cell");
        vector3.xSlider = SliderWithInput(Child("X", vector3.transform));
        vector3.ySlider = SliderWithInput(Child("Y", vector3.transform));
        vector3.zSlider = SliderWithInput(Child("Z", vector3.transform));
        vector3.xSlider.slider.onValueChanged.AddListener(vector3.onChangeValueX);
        vector3.ySlider.slider.onValueChanged.AddListener(vector3.onChangeValueY);
        vector3.zSlider.slider.onValueChanged.AddListener(vector3.onChangeValueZ);
        settings.vector3CellPrefab = vector3;

        var actions = new GameObject("Actions").AddComponent<ActionsController>();
        // Undo and Redo call SetFieldValue on this controller to put recorded values back.
        actions.settings = settings;
        Add<Button>("Undo").onClick.AddListener(actions.Undo);
        Add<Button>("Redo").onClick.AddListener(actions.Redo);

        var picker = new GameObject("ColorPickerController").AddComponent<ColorPickerController>();
        picker.activateObject = Inactive("ColorPicker");
        Add<InputField>("PickerHex", picker.activateObject.transform).onEndEdit
            .AddListener(hex => picker.SetColor(HEXConverter.hexToColor(hex)));
        Add<Button>("PickerClose", picker.activateObject.transform).onClick.AddListener(() => picker.activateObject.SetActive(false));

        Add<Text>("Fps").gameObject.AddComponent<FpsCounter>();
    }

    /// <summary>
    /// With a null parent the object is a root; setting parent also adds the object to the parent's
    /// children list.
    /// </summary>
    static GameObject Child(string name, Transform parent)
    {
        var child = new GameObject(name);
        child.transform.parent = parent;
        return child;
    }

    /// <summary>
    /// Creates a child object with the given name and adds one component to it; with no parent the
    /// object is a root.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Child(name, parent).AddComponent<T>();

    /// <summary>
    /// Always a root object, deactivated before anything is added, so its children are never live
    /// until it is shown.
    /// </summary>
    static GameObject Inactive(string name)
    {
        var inactive = new GameObject(name);
        inactive.SetActive(false);
        return inactive;
    }

    /// <summary>
    /// The cell component is added to the object Host.Prefab returns, and the settings controller
    /// instantiates copies of it.
    /// </summary>
    static T Cell<T>(string name) where T : BaseFilterSettingsCell, new() => Host.Prefab(name).AddComponent<T>();

    /// <summary>
    /// Adds the component to the owner and creates its three parts as children named Label, Slider
    /// and Input; range and value come later from init.
    /// </summary>
    static SliderWithInput SliderWithInput(GameObject owner)
    {
        var sliderWithInput = owner.AddComponent<SliderWithInput>();
        sliderWithInput.label = Add<Text>("Label", owner.transform);
        sliderWithInput.slider = Add<Slider>("Slider", owner.transform);
        sliderWithInput.text = Add<InputField>("Input", owner.transform);
        return sliderWithInput;
    }
}
