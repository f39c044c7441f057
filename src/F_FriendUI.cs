/*
 * Fills one friend entry with the friend's Steam persona name, a localized status label, a status
 * color and an avatar, and wires its button to the lobby manager. Setup reads the persona state
 * once, and the shown code does not refresh the entry afterwards. The avatar comes from Steam's
 * RGBA image buffer, which is copied into a texture, flipped vertically and wrapped in a sprite.
 * The default sprite is used whenever any of these steps fails.
 */
using TMPro;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class F_FriendUI : MonoBehaviour
{
    public TMP_Text friendName;
    public TMP_Text friendState;
    public Image friendAvatar;
    public Button selectButton;
    public Sprite defaultAvatarSprite;
    /// <summary>
    /// The click listener captures this field, so the button reports this entry's friend to the
    /// lobby manager.
    /// </summary>
    private CSteamID friendID;
    private F_LobbyManager lobbyManager;
    public void Setup(CSteamID id, F_LobbyManager manager)
    {
        friendID = id;
        lobbyManager = manager;
        friendName.text = SteamFriends.GetFriendPersonaName(friendID);
        EPersonaState state = SteamFriends.GetFriendPersonaState(friendID);
        friendState.text = GetStateText(state);
        friendState.color = GetStateColor(state);
        Sprite avatarSprite = GetFriendAvatar(friendID);
        if (avatarSprite != null)
        {
            friendAvatar.sprite = avatarSprite;
        }
        else
        {
            friendAvatar.sprite = defaultAvatarSprite;
        }
        // Online, busy, away and snooze count as reachable. Every other state, offline included,
        // disables the button and dims the entry.
        if (IsFriendOnline(state))
        {
            selectButton.interactable = true;
        }
        else
        {
            selectButton.interactable = false;
            // This must run after the state color is set, because it keeps each current RGB and
            // replaces only alpha. For example, an offline entry's gray status text becomes gray
            // at alpha 0.3.
            SetUIOpacity(0.3f);
        }
        // Each call to Setup adds another listener. OnDestroy removes them all.
        selectButton.onClick.AddListener(() => lobbyManager.SelectFriend(friendID));
    }

    private bool IsFriendOnline(EPersonaState state)
    {
        return state == EPersonaState.k_EPersonaStateOnline ||
               state == EPersonaState.k_EPersonaStateBusy ||
               state == EPersonaState.k_EPersonaStateAway ||
               state == EPersonaState.k_EPersonaStateSnooze;
    }
    private string GetStateText(EPersonaState state)
    {
        switch (state)
        {
            case EPersonaState.k_EPersonaStateOnline:
                return Lean.Localization.LeanLocalization.GetTranslationText("Online");
            case EPersonaState.k_EPersonaStateBusy:
                return Lean.Localization.LeanLocalization.GetTranslationText("Busy");
            case EPersonaState.k_EPersonaStateAway:
                return Lean.Localization.LeanLocalization.GetTranslationText("Away");
            case EPersonaState.k_EPersonaStateSnooze:
                return Lean.Localization.LeanLocalization.GetTranslationText("Snooze");
            // Any state without its own case shows the Offline label, which matches the gray color
            // and the disabled button.
            default:
                return Lean.Localization.LeanLocalization.GetTranslationText("Offline");
        }
    }

    private Color GetStateColor(EPersonaState state)
    {
        switch (state)
        {
            case EPersonaState.k_EPersonaStateOnline:
                return Color.green;
            case EPersonaState.k_EPersonaStateBusy:
                return Color.red;
            case EPersonaState.k_EPersonaStateAway:
                return Color.yellow;
            case EPersonaState.k_EPersonaStateSnooze:
                // Orange at full opacity.
                return new Color(1f, 0.5f, 0f);
            default:
                return Color.gray;
        }
    }
    private void SetUIOpacity(float alpha)
    {
        friendName.color = new Color(friendName.color.r, friendName.color.g, friendName.color.b, alpha);
        friendState.color = new Color(friendState.color.r, friendState.color.g, friendState.color.b, alpha);
        friendAvatar.color = new Color(friendAvatar.color.r, friendAvatar.color.g, friendAvatar.color.b, alpha);
    }
    private Sprite GetFriendAvatar(CSteamID id)
    {
        // GetSteamImageAsTexture treats an ID of -1 as invalid and returns null.
        int imageId = SteamFriends.GetLargeFriendAvatar(id);
        Texture2D avatarTexture = GetSteamImageAsTexture(imageId);

        if (avatarTexture == null)
        {
            Debug.LogWarning($"Using default avatar for friend: {SteamFriends.GetFriendPersonaName(id)}");
            return defaultAvatarSprite;
        }

        // The sprite covers the whole texture and uses a centered pivot.
        return Sprite.Create(avatarTexture, new Rect(0, 0, avatarTexture.width, avatarTexture.height), new Vector2(0.5f, 0.5f));
    }
    private Texture2D GetSteamImageAsTexture(int image)
    {
        if (image == -1)
        {
            Debug.LogWarning("Invalid image ID.");
            return null;
        }

        uint width, height;
        // The call must succeed and both sizes must be nonzero before a buffer is sized from them.
        if (!SteamUtils.GetImageSize(image, out width, out height) || width == 0 || height == 0)
        {
            Debug.LogWarning("Invalid image size.");
            return null;
        }
        // Each pixel takes four bytes (R, G, B, A). For example, a 184×184 avatar needs 184 × 184
        // × 4 = 135,424 bytes.
        byte[] imageData = new byte[width * height * 4];
        if (!SteamUtils.GetImageRGBA(image, imageData, imageData.Length))
        {
            Debug.LogWarning("Failed to get image RGBA.");
            return null;
        }
        // RGBA32 with no mipmaps and linear color, so the raw bytes load directly.
        Texture2D texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false, true);
        texture.LoadRawTextureData(imageData);
        texture.Apply();
        // Steam's buffer starts at the top row, while Unity raw texture data starts at the bottom
        // row. Without this flip, avatars would appear upside down.
        texture = FlipTextureVertically(texture);
        return texture;
    }
    private Texture2D FlipTextureVertically(Texture2D original)
    {
        // Copies pixel by pixel into a new texture with the default format, sending row y to row
        // height − 1 − y. With height 64, row 0 lands on row 63. The original texture is not
        // modified.
        Texture2D flipped = new Texture2D(original.width, original.height);
        for (int y = 0; y < original.height; y++)
        {
            for (int x = 0; x < original.width; x++)
            {
                flipped.SetPixel(x, original.height - y - 1, original.GetPixel(x, y));
            }
        }
        flipped.Apply();
        return flipped;
    }
    private void OnDestroy()
    {
        if (selectButton != null)
        {
            selectButton.onClick.RemoveAllListeners();
        }
    }
}
