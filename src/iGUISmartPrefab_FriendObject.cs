using System;
using UnityEngine;
using iGUI;

/// <summary>
/// One slot of the friends strip: an "add friend" filler, a pending request (avatar only) or a
/// neighbour (avatar, name, level, attraction). A click runs the action of the current state.
/// </summary>
public class iGUISmartPrefab_FriendObject : SmartObjectBase
{
    [HideInInspector]
    public iGUIContainer friendObjectContainer;
    [HideInInspector]
    public iGUIButton friendButton;
    [HideInInspector]
    public iGUIImageProxy avatarImage;
    [HideInInspector]
    public iGUIContainer addFriendPanel;
    [HideInInspector]
    public iGUIContainer pendingPanel;
    [HideInInspector]
    public iGUIContainer neighbourPanel;
    [HideInInspector]
    public iGUILabel nameLabel;
    [HideInInspector]
    public iGUILabel levelLabel;
    [HideInInspector]
    public iGUILabel attractionLabel;

    private Action m_clickAction;

    /// <summary>
    /// The friend's id; for an empty slot, its index.
    /// </summary>
    public string FriendId { get; private set; }

    protected override void Init()
    {
        iGUIButtonActionWrapper.WrapButtonClickCallback(friendButton, friendButton_Click);
    }

    private void friendButton_Click(iGUIElement caller)
    {
        if (m_clickAction != null)
            m_clickAction();
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    public void SetEmpty(int index, Action addFriendClicked)
    {
        FriendId = index.ToString();
        ShowPanels(true, false, false);
        avatarImage.SetNoImage();
        m_clickAction = addFriendClicked;
    }

    public void SetRequestedFriend(string avatarUrl, string friendId, Action<iGUISmartPrefab_FriendObject> clicked)
    {
        FriendId = friendId;
        ShowPanels(false, true, false);
        SetAvatar(avatarUrl);
        m_clickAction = () => clicked(this);
    }

    public void SetNeighbour(bool isDefaultFriend, string avatarUrl, string friendId, string name, int attraction, int level, Action<iGUISmartPrefab_FriendObject> clicked)
    {
        FriendId = friendId;
        ShowPanels(false, false, true);
        SetAvatar(avatarUrl);
        nameLabel.label.text = name;
        // The default friend is the game's own character: it has no level or attraction to show.
        levelLabel.enabled = !isDefaultFriend;
        attractionLabel.enabled = !isDefaultFriend;
        levelLabel.label.text = level.ToString();
        attractionLabel.label.text = attraction.ToString();
        m_clickAction = () => clicked(this);
    }

    /// <summary>
    /// Screen rectangle of the avatar, where popups about this friend are anchored.
    /// </summary>
    public Rect GetImageRect()
    {
        return avatarImage.getAbsoluteRect();
    }

    private void ShowPanels(bool empty, bool pending, bool neighbour)
    {
        addFriendPanel.enabled = empty;
        pendingPanel.enabled = pending;
        neighbourPanel.enabled = neighbour;
        // A view takes another slot as the strip scrolls or a friend goes: a slot that is no
        // neighbour keeps no name, level or attraction of the one it showed before.
        if (!neighbour)
            nameLabel.label.text = levelLabel.label.text = attractionLabel.label.text = string.Empty;
    }

    private void SetAvatar(string avatarUrl)
    {
        if (string.IsNullOrEmpty(avatarUrl))
            avatarImage.SetNoImage();
        else
            avatarImage.LoadImageFromURL(avatarUrl, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.ScaleAndCrop, null, () => avatarImage.SetNoImage());
    }
}
