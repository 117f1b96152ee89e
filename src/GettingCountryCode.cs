/*
 * Loads a JSON list of countries from StreamingAssets, fills the dropdown with their names and
 * preselects one fixed country. Loading runs as a coroutine started in Awake. When parsing ends,
 * it sets SignUpManager's completion flag, rebuilds the options and picks the default.
 * GetCountryPhoneCode later uses the dropdown's selected index to find the matching
 * countryNameCode entry, then writes its dial code and name to static sign-up fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Misc;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GettingCoutryCode : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: GettingCoutryCode \t";
    public Dropdown _dropDownCountryName;
    public List<CountryCode> countryNameCode;
    public string filePath = string.Empty;
    public string result = string.Empty;

    private int countryIndex;
    private List<string> names;

    private void Awake()
    {
        countryNameCode = new List<CountryCode>();

        filePath = Path.Combine(Application.streamingAssetsPath, "CountryCodes2.json");
        StartCoroutine(LoadCountryCodes());
    }

    private IEnumerator LoadCountryCodes()
    {
        // A path with a scheme, as on platforms where StreamingAssets sits inside a packed
        // archive, has to be fetched through WWW; a plain file path is read directly.
        if (filePath.Contains("://"))
        {
            var www = new WWW(filePath);
            yield return www;
            result = www.text;
        }
        else
        {
            result = File.ReadAllText(filePath);
        }
        // Elements are read by position, so countryNameCode keeps the file's order, and the
        // dropdown options copy that order.
        var countries = JSON.Parse(result);
        for (var i = 0; i < countries.Count; i++)
        {
            countryNameCode.Add(new CountryCode(countries[i]["name"].Value, countries[i]["dial_code"].Value));
        }

        SignUpManager._isCompletedCountryCode = true;

        _dropDownCountryName.options.Clear();
        foreach (var item in countryNameCode)
        {
            _dropDownCountryName.options.Add(new Dropdown.OptionData(item.countryName));
        }
        GetCurrentCountryOnList();
    }

    private void GetCurrentCountryOnList()
    {
        var counter = 0;
        const string currentCountryName = "pakistan";

        // Each non-matching option moves the dropdown to the next index, so on a match the value
        // equals that option's zero-based index. With options A, B, Pakistan the value goes to 1,
        // then 2, and stops at 2, while countryIndex gets the one-based 3.
        foreach (var item in _dropDownCountryName.options)
        {
            counter++;
            if (FuzzyString.InLimits(item.text, currentCountryName, 1))
            {
                countryIndex = counter;
                break;
            }
            _dropDownCountryName.value = counter;
        }
        Debug.Log("current country: " + _dropDownCountryName.options[_dropDownCountryName.value].text);
    }

    public void GetCountryPhoneCode(Text t)
    {
        // Indexes countryNameCode with the dropdown value, which works because both lists share
        // one order; stripping spaces turns "+1 264" into "+1264".
        SignUpManager.countryCode = countryNameCode[_dropDownCountryName.value].countryCode.Replace(" ", string.Empty);
        t.text = SignUpManager.countryCode;
        SignUpUI.cName = _dropDownCountryName.options[_dropDownCountryName.value].text;
    }
}

public class CountryCode
{
    public string countryName = string.Empty;
    public string countryCode = string.Empty;

    public CountryCode(string countryName, string countryCode)
    {
        this.countryName = countryName;
        this.countryCode = countryCode;
    }
}
