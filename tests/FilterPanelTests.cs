/*
 * Drives the filter settings panel with the same typed commands the program accepts and reads the
 * results both from the controls and from the field descriptions the panel was given. ShowFilter
 * builds one description per supported field type, starts the Main scene when the panel is not yet
 * there, and hands the list to initData, so later edits are seen in those same objects. The tests
 * cover cells and their controls, undo and redo, the colour picker, LUT texture names in the
 * dropdown, the FPS counter and hex colour parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FilterPanelTests : AppTest
{
    /// <summary>
    /// Returns the very list given to initData, so assertions on its items see what the panel wrote
    /// back; called twice in one test, it re-initialises the panel already on screen instead of
    /// starting the scene again.
    /// </summary>
    List<FilterFieldDescription> ShowFilter(string filterName, bool isEnabled = true, string lut = "None")
    {
        var fields = new List<FilterFieldDescription>
        {
            new FilterFieldDescription { fieldName = "Enabled", fieldTypeName = "System.Boolean" },
            new FilterFieldDescription { fieldName = "Tint", fieldTypeName = "UnityEngine.Color, UnityEngine", currentColorValue = Color.white },
            new FilterFieldDescription { fieldName = "Day", fieldTypeName = "System.DayOfWeek", currentEnumValue = 1 },
            new FilterFieldDescription { fieldName = "Intensity", fieldTypeName = "System.Single", maxFloatValue = 1, currentFloatValue = 0.5f },
            new FilterFieldDescription { fieldName = "Steps", fieldTypeName = "System.Int32", maxIntValue = 10, currentIntValue = 3 },
            new FilterFieldDescription { fieldName = "Lut", fieldTypeName = "UnityEngine.Texture2D, UnityEngine", currentTexture2DValue = lut },
            new FilterFieldDescription { fieldName = "Offset", fieldTypeName = "UnityEngine.Vector2, UnityEngine" },
            new FilterFieldDescription { fieldName = "Scale", fieldTypeName = "UnityEngine.Vector3, UnityEngine" },
            new FilterFieldDescription { fieldName = "Caption", fieldTypeName = "System.String" },
        };
        if (GameObject.Find("FilterSettings") == null) StartMain();
        Find<FilterSettingsController>("FilterSettings").initData(filterName, fields, isEnabled);
        return fields;
    }

    [Fact]
    public void EachFieldGetsItsCellWhoseControlsChangeTheField()
    {
        // A disabled filter must leave the Enabled toggle non-interactable; the next call shows
        // the same filter enabled so its controls can be used.
        ShowFilter("Grade", false);
        Assert.False(Find<Button>("Enabled/Toggle").interactable);
        var fields = ShowFilter("Grade");
        // Nine descriptions go in and eight cells are expected out.
        Assert.Equal(8, Find<Transform>("Content").GetComponentsInChildren<BaseFilterSettingsCell>().Length);
        // Options follow DayOfWeek order from Sunday as 0, so index 3 is Wednesday, which is also
        // why "set Day/Dropdown 3" below yields (int)DayOfWeek.Wednesday.
        Assert.Equal("Wednesday", Find<Dropdown>("Day/Dropdown").options[3].text);

        // Each command names a control by its path under the panel, then the value to set or type;
        // setting only Offset's Y or Scale's Z must leave the other components at 0.
        var output = Run("click Enabled/Toggle", "set Day/Dropdown 3", "set Intensity/Slider 0.25", "type Steps/Input 7",
            "set Offset/Y/Slider 2", "type Scale/Z/Input -1.5");
        Assert.True(fields[0].currentBooleanValue);
        Assert.Contains("Toggle: Activate", output);
        Assert.Equal((int)DayOfWeek.Wednesday, fields[2].currentEnumValue);
        Assert.Equal(0.25f, fields[3].currentFloatValue);
        Assert.Equal(7, fields[4].currentIntValue);
        Assert.Equal(new Vector2(0, 2), fields[6].currentVector2Value);
        Assert.Equal(new Vector3(0, 0, -1.5f), fields[7].currentVector3Value);
        // Every edited field must log a line made of the filter name, a dot, the field name and
        // "changed".
        foreach (var name in new[] { "Enabled", "Day", "Intensity", "Steps", "Offset", "Scale" })
        {
            Assert.Contains("Grade." + name + " changed", output);
        }
    }

    [Fact]
    public void UndoAndRedoPutValuesBackAndANewChangeEmptiesRedo()
    {
        var fields = ShowFilter("Grade");
        // Five edits to five different fields, each of which must become one undo step.
        Run("set Intensity/Slider 0.75", "type Steps/Input 9", "set Offset/X/Slider 4", "type Tint/Hex ff0000", "click Enabled/Toggle");
        // Five undos go back past all five edits, so every field and its text shows its initial
        // value again, such as Steps 3 and Intensity "0.5".
        Run("click Undo", "click Undo", "click Undo", "click Undo", "click Undo");
        Assert.False(fields[0].currentBooleanValue);
        Assert.Equal("#FFFFFF", Find<InputField>("Tint/Hex").text);
        Assert.Equal(new Vector2(0, 0), fields[6].currentVector2Value);
        Assert.Equal(3, fields[4].currentIntValue);
        Assert.Equal("0.5", Find<InputField>("Intensity/Input").text);

        // Redo replays in the original order, so two redos bring back only Intensity 0.75 and
        // Steps 9.
        Run("click Redo", "click Redo");
        Assert.Equal(0.75f, fields[3].currentFloatValue);
        Assert.Equal("9", Find<InputField>("Steps/Input").text);
        // A new edit empties the redo list, so this redo does nothing and Offset, whose edit was
        // third, stays at zero.
        Run("set Day/Dropdown 4", "click Redo");
        Assert.Equal(new Vector2(0, 0), fields[6].currentVector2Value);
        // Undoing and redoing a typed hex colour must report the change again and end on red.
        Assert.Contains("Grade.Tint changed", Run("type Tint/Hex ff0000", "click Undo", "click Redo"));
        Assert.Equal("#FF0000", HEXConverter.colorToHex(fields[1].currentColorValue));
    }

    [Fact]
    public void InitialisingAndUnchangedEditsRecordNothing()
    {
        var fields = ShowFilter("Grade");
        // The second set with the same value changes nothing and so records nothing, leaving one
        // step that one undo takes back to 0.5.
        Run("set Intensity/Slider 0.75", "set Intensity/Slider 0.75", "click Undo");
        Assert.Equal(0.5f, fields[3].currentFloatValue);
        // With nothing left to undo, the Day value stays 1, showing that initData itself recorded
        // no step.
        Run("click Undo");
        Assert.Equal(1, fields[2].currentEnumValue);
    }

    [Fact]
    public void PickerPicksTheColourAndTypedHexOnlyPreviews()
    {
        var fields = ShowFilter("Grade");
        // A colour typed in the picker's own hex box commits it: the field, the preview and the
        // change log all follow.
        var output = Run("click Tint/Preview", "type PickerHex #00FF00");
        Assert.Contains("Grade.Tint changed", output);
        Assert.Equal("#00FF00", HEXConverter.colorToHex(fields[1].currentColorValue));
        Assert.Equal("#00FF00", HEXConverter.colorToHex(Find<Image>("Tint/Preview").color));

        // A hex typed into the cell's box only updates that box and the preview; the field keeps
        // the green set by the picker.
        Run("type Tint/Hex 336699");
        Assert.Equal("#336699", Find<InputField>("Tint/Hex").text);
        Assert.Equal("#336699", HEXConverter.colorToHex(Find<Image>("Tint/Preview").color));
        Assert.Equal("#00FF00", HEXConverter.colorToHex(fields[1].currentColorValue));
    }

    [Fact]
    public void LutFiltersListTheRegisteredTexturesAndOthersOnlyNone()
    {
        var first = new Texture2D(1, 1);
        var second = new Texture2D(1, 1);
        // Adding a name twice keeps the later texture, and a null texture still registers its
        // name; the list starts with "None" and is compared after Distinct because a name may
        // appear more than once.
        LutTextureContainer.Add("Warm", first);
        LutTextureContainer.Add("Warm", second);
        LutTextureContainer.Add("Cold", null);
        var names = LutTextureContainer.Names();
        Assert.Equal(new[] { "None", "Warm", "Cold" }, names.Distinct());
        Assert.Same(second, LutTextureContainer.GetTextureByName("Warm"));
        Assert.Same(second, LutTextureContainer.GetTextureByIndex(names.IndexOf("Warm")));

        // A filter named Lut_Film gets every registered name as a dropdown option, while Grade
        // below gets only "None".
        var fields = ShowFilter("Lut_Film");
        Assert.Equal(names, Find<Dropdown>("Lut/Dropdown").options.Select(option => option.text));
        Assert.Contains("Lut_Film.Lut changed", Run("set Lut/Dropdown " + names.IndexOf("Cold")));
        Assert.Equal("Cold", fields[5].currentTexture2DValue);
        var changed = new List<string>();
        Find<FilterSettingsController>("FilterSettings").onDataChanged.AddListener((filter, field) => changed.Add(field.fieldName));
        // Re-initialising with lut "Cold" must select that option without raising onDataChanged
        // for Lut or for the Day dropdown.
        ShowFilter("Lut_Film", lut: "Cold");
        Assert.Equal(names.IndexOf("Cold"), Find<Dropdown>("Lut/Dropdown").value);
        Assert.DoesNotContain("Lut", changed);
        Assert.DoesNotContain("Day", changed);

        ShowFilter("Grade");
        Assert.Equal(new[] { "None" }, Find<Dropdown>("Lut/Dropdown").options.Select(option => option.text));
    }

    [Fact]
    public void FpsCounterAveragesSixFrames()
    {
        StartMain();
        // Six frames of 0.02 seconds last 0.12 seconds in all, and 6 / 0.12 gives 50.
        for (var i = 0; i < 6; i++) Host.Frame(0.02f);
        Assert.Equal("50", Find<Text>("Fps").text);
    }

    [Fact]
    public void HexConverterReadsSixDigitsWithOptionalHashAndElseBlack()
    {
        // Upper or lower case, with or without a leading hash, reads the same colour.
        Assert.Equal("#3A7BFF", HEXConverter.colorToHex(HEXConverter.hexToColor("#3A7BFF")));
        Assert.Equal("#3A7BFF", HEXConverter.colorToHex(HEXConverter.hexToColor("3a7bff")));
        // Five or seven digits, non-hex letters or an empty string all give opaque black.
        foreach (var bad in new[] { "#3A7BF", "3A7BFFF", "#GGGGGG", "" })
        {
            Assert.Equal(new Color(0, 0, 0, 1), HEXConverter.hexToColor(bad));
        }
    }
}
