/*
 * Shows the player's vouchers and the full voucher catalogue, driven by static flags that
 * VoucherManager sets and Update consumes. When the player's list changes, VoucherImageD downloads
 * each voucher's picture and QR code into VoucherManager.voucherImage under the names voucherName
 * plus "_im" or "_qr", then sets voucherOpen and once. Update then clears the old tiles and clones
 * one tile per voucher, looking up sprites by those names. The catalogue follows the same path
 * through AllImageD and allVoucherImage, and the static vUpadate flag plays the win animation with
 * the text in vdis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class VoucherUI : MonoBehaviour
{
    /// <summary>
    /// _tempVoucher is the placeholder cloned in place of any image whose download or conversion
    /// fails.
    /// </summary>
    public Sprite voucherImage, _tempVoucher;
    public Sprite _qrcode;
    public static Sprite _voucherImage;
    public Text heading;
    public Text description;
    public Text qrcode;
    public GameObject qrimage, vimage;
    public GameObject AllVoucherList;
    public static string _voucherName = "Test Voucher";
    public static string vUrl = string.Empty;
    public static string _vocherWonImageUrl;
    /// <summary>
    /// voucherOpen turns true once VoucherImageD has fetched images. once asks Update for a single
    /// rebuild of the tile list and is cleared after that rebuild.
    /// </summary>
    public bool voucherOpen;
    public bool once;
    public static bool vUpadate;
    public GameObject voucherTile;
    public GameObject vDetailBox;
    public GameObject allVoucherTile;
    public GameObject allVDetailBox;
    GameObject tempVoucherTile;
    Sprite img;
    public static string vdis;
    public GameObject voucherList, loadingText, loadingText1;
    public GameObject voucherAnimation, vDesc;
    public Scrollbar vScroll, vAllScrol;
    static string BraviviaTag = "Bravivia: VoucherUI:\t";
    // Use this for initialization
    void Start()
    {
        voucherOpen = false;
        SettingVScrolltoOne();
    }

    /// <summary>
    /// Sets both scrollbars to 1, one end of their range. It is also run through Invoke by name
    /// after a short delay, so that it applies after new tiles have resized the content; renaming
    /// the method breaks those calls.
    /// </summary>
    private void SettingVScrolltoOne()
    {
        vScroll.value = 1;
        vAllScrol.value = 1;
    }
    // Update is called once per frame
    void Update()
    {
        if (VoucherManager._isVoucherUpdatede)
        {
            // Each flag is cleared before it is handled, so the work runs once per change even
            // while the coroutine it starts is still running.
            VoucherManager._isVoucherUpdatede = false;
            if (VoucherManager.vocherlist.Count != 0)
            {
                StartCoroutine(VoucherImageD());
            }
            else
            {
                loadingText.SetActive(true);
                loadingText.GetComponent<Text>().text = "No Voucher \n Found!!!";
                Debug.Log(BraviviaTag+" no voucher found");
            }
            // Signals UserHUDUI to refresh the used/available voucher counts.
            VoucherManager.vHUDupdated = true;
        }

        if (VoucherManager._isAllVouchersUpdated)
        {
            VoucherManager._isAllVouchersUpdated = false;
            print("vouchers are updated");
            if (VoucherManager.allVocherlist.Count != 0)
            {
                print("in downloading voucher images");
                StartCoroutine(AllImageD());
            }
            else
            {
                loadingText1.SetActive(true);
                loadingText1.GetComponent<Text>().text = "No Voucher \n Found!!!";
            }
        }

        if (vUpadate)
        {
            openVoucherAnimation();
            vUpadate = false;
        }

        // Rebuilds the list: old clones are removed first, then one copy of the voucherTile
        // template is made per voucher.
        if (voucherOpen && once)
        {
            CloseVocherlist(voucherTile.transform.parent.gameObject);
            once = false;
            if (VoucherManager.vocherlist.Count == 0)
            {
                loadingText.SetActive(true);
                loadingText.GetComponent<Text>().text = "No Voucher \n Found!!!";
                Debug.Log(BraviviaTag + " no voucher found");
            }
            else
            {
                loadingText.SetActive(false);
                foreach (VoucherHandler v in VoucherManager.vocherlist)
                {
                    // Instantiate gives the copy a name containing "(Clone)", which is how
                    // CloseVocherlist later tells copies from the template. SetParent with false
                    // keeps the copy's local position and scale instead of its world ones.
                    tempVoucherTile = Instantiate(voucherTile.gameObject);
                    tempVoucherTile.transform.SetParent(voucherTile.transform.parent, false);
                    // List.Find returns null when no sprite has the expected name, which leaves
                    // the tile without an image.
                    tempVoucherTile.transform.GetChild(0).GetComponent<Image>().sprite = VoucherManager.voucherImage.Find(x => x.name == (v.voucherName + "_im"));
                    tempVoucherTile.transform.GetChild(1).GetComponent<Text>().text = v.voucherName;
                    tempVoucherTile.transform.GetChild(2).GetComponent<Text>().text = v.voucherDiscription;
                    tempVoucherTile.SetActive(true);
                }
            }
            Invoke("SettingVScrolltoOne", 0.5f);
        }

    }

    /// <summary>
    /// g must hold a Text whose text is a voucher name. Details come from the first voucher with
    /// that name. If none matches, the heading, description and code keep their previous values,
    /// while the image lookups return null.
    /// </summary>
    public void OpenVoucherDetail(GameObject g)
    {
        string vname = g.GetComponent<Text>().text;
        foreach (VoucherHandler v in VoucherManager.vocherlist)
        {
            print("voucher name: " + v.voucherName);
            if (v.voucherName == vname)
            {
                heading.text = v.voucherName;
                description.text = v.voucherDiscription;
                qrcode.text = "QR code: " + v.vocherCode;
                break;
            }
        }

        // QR sprites follow the naming rule voucherName + "_qr", the one VoucherImageD uses.
        qrimage.GetComponent<Image>().sprite = VoucherManager.voucherImage.Find(x => x.name == (vname + "_qr"));
        vimage.GetComponent<Image>().sprite = VoucherManager.voucherImage.Find(x => x.name == (vname + "_im"));

        vDetailBox.SetActive(true);
    }

    /// <summary>
    /// Asks a new VoucherHandler for the catalogue and opens its panel. The tiles appear later,
    /// when Update sees VoucherManager._isAllVouchersUpdated.
    /// </summary>
    public void OpeneAllVoucherlist()
    {
        VoucherHandler vh = new VoucherHandler();
        vh.GetAllVoucher();
        AllVoucherList.SetActive(true);
        vAllScrol.value = 1;
        print("oprn all voucher list");
        Invoke("SettingVScrolltoOne", 0.2f);
    }

    public void OpenVouchersList()
    {
        voucherList.SetActive(true);
        // once makes Update rebuild the tiles on the next frame if images are already loaded.
        // Otherwise the loading text stays up until VoucherImageD sets voucherOpen.
        once = true;
        if (!voucherOpen)
        {
            loadingText.SetActive(true);
        }
        vScroll.value = 1;
        Invoke("SettingVScrolltoOne", 0.2f);
    }

    public void CloseVocherlist(GameObject g)
    {
        // Only children whose names contain "Clone" are removed, so the template tile stays.
        // Destroy takes effect at the end of the frame.
        foreach (Transform tile in g.transform)
        {
            if (tile.name.Contains("Clone"))
            {
                Destroy(tile.gameObject);
            }
        }
        loadingText.SetActive(false);
    }

    /// <summary>
    /// Downloads run one after another, each waiting for its request to finish. voucherOpen and
    /// once are set after every voucher, so Update can rebuild the list several times while later
    /// vouchers are still loading, each time showing the sprites fetched so far.
    /// </summary>
    IEnumerator VoucherImageD()
    {

        Sprite temps = new Sprite();
        if (VoucherManager.vocherlist.Count > 0)
        {
            foreach (VoucherHandler v in VoucherManager.vocherlist)
            {
                // An empty URL skips that image, so no sprite with this name exists and the tile's
                // lookup returns null.
                if (v.vocherImageUrl.Length > 0)
                {
                    UnityWebRequest www = UnityWebRequestTexture.GetTexture(v.vocherImageUrl);
                    yield return www.Send();

                    if (www.isNetworkError)
                    {
                        Debug.Log(www.error);
                        temps = Instantiate(_tempVoucher);
                    }
                    else
                    {
                        try
                        {
                            Texture2D tex = ((DownloadHandlerTexture)www.downloadHandler).texture;

                            // The sprite covers the whole texture, with its pivot at the
                            // bottom-left corner and 100 pixels per world unit.
                            temps = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.0f, 0.0f), 100.0f);
                        }

                        catch (Exception e)
                        {
                            Debug.Log(e.Message + v.vocherImageUrl);
                            temps = Instantiate(_tempVoucher);
                        }
                    }
                    // The name is set after both branches, so a placeholder is found under the
                    // same name as a downloaded image.
                    temps.name = v.voucherName + "_im";
                    VoucherManager.voucherImage.Add(temps);
                }
                if (v.voucheQRURL.Length > 0)
                {
                    UnityWebRequest uw = UnityWebRequestTexture.GetTexture(v.voucheQRURL);
                    yield return uw.Send();
                    if (uw.isNetworkError)
                    {
                        Debug.Log(uw.error);
                        temps = Instantiate(_tempVoucher);
                    }
                    else
                    {
                        try
                        {
                            Texture2D tex = ((DownloadHandlerTexture)uw.downloadHandler).texture;
                            temps = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.0f, 0.0f), 100.0f);
                        }

                        catch (Exception)
                        {
                            temps = Instantiate(_tempVoucher);
                        }
                    }
                    temps.name = v.voucherName + "_qr";
                    VoucherManager.voucherImage.Add(temps);
                }
                voucherOpen = true;
                once = true;
            }
        }
    }

    IEnumerator AllImageD()
    {
        // Downloads are skipped when the stored flag says the catalogue was fetched before. The
        // tiles are then built from whatever allVoucherImage already holds.
        if (PlayerPrefsManager.IsVouchersDownloaded() == 0)
        {
            Sprite temps = new Sprite();
            if (VoucherManager.allVocherlist.Count > 0)
            {
                foreach (VoucherHandler v in VoucherManager.allVocherlist)
                {
                    if (v.vocherImageUrl.Length > 0)
                    {
                        WWW www = new WWW(v.vocherImageUrl);
                        yield return www;
                        print("voucher" + www.text);

                        try
                        {
                            temps = Sprite.Create(www.texture, new Rect(0.0f, 0.0f, www.texture.width, www.texture.height), new Vector2(0.0f, 0.0f), 100.0f);
                        }
                        catch (Exception e)
                        {
                            Debug.Log(BraviviaTag+"Image Download Error: " + e.Message);
                            temps = Instantiate(_tempVoucher);
                        }

                        temps.name = v.voucherName + "_im";
                        VoucherManager.allVoucherImage.Add(temps);
                    }
                }
            }
        }


        loadingText1.SetActive(false);
        foreach (VoucherHandler v in VoucherManager.allVocherlist)
        {
            tempVoucherTile = Instantiate(allVoucherTile.gameObject);
            tempVoucherTile.transform.SetParent(allVoucherTile.transform.parent, false);
            tempVoucherTile.transform.GetChild(0).GetComponent<Image>().sprite = VoucherManager.allVoucherImage.Find(x => x.name == (v.voucherName + "_im"));
            tempVoucherTile.transform.GetChild(1).GetComponent<Text>().text = v.voucherName;
            tempVoucherTile.transform.GetChild(2).GetComponent<Text>().text = v.voucherDiscription;
            tempVoucherTile.SetActive(true);
        }
        // Records the catalogue as downloaded, so the next AllImageD run skips the downloads.
        PlayerPrefsManager.AllVoucherDownloadComplete(Vouchers.Download);
        Invoke("SettingVScrolltoOne", 0.3f);
    }

    public void openVoucherAnimation()
    {
        print("opening anim");
        voucherAnimation.SetActive(true);
        vDesc.GetComponent<Text>().text = vdis;
        // Plays the animation by setting the "anim" trigger on the Animator of the "Animation"
        // object under the first child.
        voucherAnimation.transform.GetChild(0).Find("Animation").GetComponent<Animator>().SetTrigger("anim");
    }

    IEnumerator ImageDownload(string path)
    {
        if (path.Length > 0)
        {
            WWW www = new WWW(path);
            yield return www;
            print(www.text);

            try
            {
                Sprite temps = Sprite.Create(www.texture, new Rect(0.0f, 0.0f, www.texture.width, www.texture.height), new Vector2(0.0f, 0.0f), 100.0f);
            }
            catch (Exception e)
            {
                Debug.Log(BraviviaTag+"Image Download Error: " + e.Message);
            }
        }
    }
}
