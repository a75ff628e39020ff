/*
 * Shows friends as a horizontal strip of reusable slot views that scrolls. Friend models are kept
 * in a dictionary keyed by ID and mirrored into an iGUIScrollContainerHelper, which maps them onto
 * the views. Init reads the friend limit, sizes the slots from the panel width, builds the views
 * and the helper with its view and button callbacks, and wires the four scroll buttons. It must
 * run before any public method. Each public change adds or removes models, then calls
 * RecreateEmptyObjects. That method re-sorts the models by Level, highest first, and rebuilds the
 * Empty placeholders that pad the strip.
 */
using System;
using System.Linq;
using iGUI;
using System.Collections.Generic;
using log4net;
using SocialFishing.Catalog;
using UnityEngine;

/**
 * Prefab for a displaying list of friends.
 * Default friend placed first
 * Count of columns for friends is variable, and calculated automatically
 * Panel has next and prev buttons for scrolling by friends columns
 * Panel has next and prev one buttons for scrolling by one friends row
 * There are default empty friends to fill space (not visible, because positioned behind)
 *
 */
public class iGUISmartPrefab_FriendsPanel : SmartObjectBase
{
    private static ILog LOG = LogManager.GetLogger(typeof (iGUISmartPrefab_FriendsPanel));

    public class FriendModel
    {
        public enum FriendModelState
        {
            Empty, Pending, Neighbour
        }

        /// <summary>
        /// Empty placeholder. Its ID is the numeric index as a string, so the view callback can
        /// parse it back with Int32.Parse. Level Int32.MinValue puts it at the end of the
        /// descending sort.
        /// </summary>
        public FriendModel(int id, bool isDisabled)
        {
            ID = id.ToString();
            State = FriendModelState.Empty;
            IsDisabled = isDisabled;
            Level = Int32.MinValue;
        }

        /// <summary>
        /// Pending friend request. Level Int32.MinValue sorts it after every neighbour whose level
        /// is higher than that.
        /// </summary>
        public FriendModel(string avatarUrl, string id)
        {
            AvatarUrl = avatarUrl;
            ID = id;
            State = FriendModelState.Pending;
            IsDisabled = false;
            Level = Int32.MinValue;
        }

        /// <summary>
        /// Neighbour. A default friend gets Level Int32.MaxValue, so the descending sort always
        /// puts it first, whatever level is passed in.
        /// </summary>
        public FriendModel(bool isDefaultFriend, string avatarUrl, string fbID, string name, int attraction, int level)
        {
            AvatarUrl = avatarUrl;
            ID = fbID;
            Name = name;
            Attraction = attraction;
            State = FriendModelState.Neighbour;
            IsDisabled = false;
            IsDefaultFriend = isDefaultFriend;
            Level = IsDefaultFriend ? Int32.MaxValue:level;
        }

        public string AvatarUrl { get; private set; }
        public string ID { get; private set; }
        public string Name { get; private set; }
        public int Attraction { get; private set; }
        public int Level { get; private set; }
        public bool IsDisabled { get; private set; }
        public FriendModelState State { get; private set; }
        public bool IsDefaultFriend { get; private set; }

        /// <summary>
        /// Used only in log lines, to identify a model by ID and name.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() +"/"+ID+"/"+Name;
        }
    }

    /// <summary>
    /// Number of views that fit in the panel. It is zero when the usable width is 81 or less.
    /// </summary>
    public int SlotsCount { get; private set; }

    #region Callbacks

    public event Action<iGUISmartPrefab_FriendObject> FriendClicked;
    public event Action<iGUISmartPrefab_FriendObject> PendingFriendClicked;
    public event Action AddFriendClicked;

    #endregion


    [HideInInspector]
    public iGUIButton friendsNextPageButton;
    [HideInInspector]
    public iGUIButton friendsOneNextButton;
    [HideInInspector]
    public iGUIButton friendsOnePrevButton;
    [HideInInspector]
    public iGUIButton friendsPrevPageButton;

    [HideInInspector]
    public iGUIPanel friendsPanel;
    [HideInInspector]
    public iGUIContainer friendsPrevPageButtonContainer;
    [HideInInspector]
    public iGUIContainer friendsNextPageButtonContainer;
    [HideInInspector]
    public iGUIContainer friendsOneNextButtonContainer;
    [HideInInspector]
    public iGUIContainer friendsOnePrevButtonContainer;
    [HideInInspector]
    public iGUIContainer friendsSV;

    /// <summary>
    /// Limit read from the catalog constants. Once the model count reaches it, no placeholders are
    /// added.
    /// </summary>
    private int m_maxFriendsCount;

    private const int _friendObjectWidth = 81;
    /// <summary>
    /// Gap between views. CalculateSlotsCount resets it to the initial value of 2 and then widens
    /// it to spread the leftover width.
    /// </summary>
    private int m_distanceBetweenObjects;
    private const int m_initialDistanceBetweenObjects = 2;

    /// <summary>
    /// Keyed by model ID. Placeholders share this map, so counts taken from it include them.
    /// Dictionary.Add throws on a key that is already present.
    /// </summary>
    private Dictionary<string, FriendModel> m_friendObjects;

    private iGUIScrollContainerHelper<FriendModel, SmartPrefab<iGUISmartPrefab_FriendObject>> m_scrollContainerHelper;
    private List<SmartPrefab<iGUISmartPrefab_FriendObject>> m_friendViews;

    #region Init

    /// <summary>
    /// CalculateSlotsCount must run before CreateFriendViews, because the number of views created
    /// depends on SlotsCount.
    /// </summary>
    protected override void Init()
    {
        m_maxFriendsCount = CatalogManager.Shared.ConstantsManager.GetIntConstant("const.max_friends_count");
        m_friendViews = new List<SmartPrefab<iGUISmartPrefab_FriendObject>>();
        m_friendObjects = new Dictionary<string, FriendModel>();
        CalculateSlotsCount();

        // The first callback fills a view for a model and picks a setter by State. A disabled
        // model makes the view passive, so it shows but does not respond. The second callback
        // hides an unused view. The remaining callbacks show, hide, enable or disable the page and
        // one-step buttons.
        m_scrollContainerHelper = new iGUIScrollContainerHelper<FriendModel, SmartPrefab<iGUISmartPrefab_FriendObject>>(
            CreateFriendViews(),
            (FriendModel model, SmartPrefab<iGUISmartPrefab_FriendObject> view) =>
            {
                LOG.Debug("setViewDataFunc: " + model.ID);
                view.GuiElement.enabled = true;
                view.GuiElement.passive = model.IsDisabled;
                if (model.State == FriendModel.FriendModelState.Empty)
                {
                    view.Script.SetEmpty(Int32.Parse(model.ID), OnAddFriendClicked);
                }
                else if (model.State == FriendModel.FriendModelState.Pending)
                {
                    view.Script.SetRequestedFriend(model.AvatarUrl, model.ID, OnPendingFriendClicked);
                }
                else if (model.State == FriendModel.FriendModelState.Neighbour)
                {
                    view.Script.SetNeighbour(model.IsDefaultFriend, model.AvatarUrl, model.ID, model.Name, model.Attraction,model.Level, OnFriendClicked);
                }
            },
            (SmartPrefab<iGUISmartPrefab_FriendObject> view) =>
            {
                LOG.Debug("hideViewDataFunc");
                view.GuiElement.enabled = false;
            },
            (visible) => friendsPrevPageButton.enabled = visible,
            (visible) => friendsNextPageButton.enabled = visible,
            (passive) => friendsPrevPageButton.passive = passive,
            (passive) => friendsNextPageButton.passive = passive,
            (visible) => friendsOnePrevButton.enabled = visible,
            (visible) => friendsOneNextButton.enabled = visible,
            (passive) => friendsOnePrevButton.passive = passive,
            (passive) => friendsOneNextButton.passive = passive);

        // The one-step buttons scroll by a single slot. The page buttons below scroll by a whole
        // page.
        iGUIButtonActionWrapper.WrapButtonClickCallback(friendsOnePrevButton, (sender) =>
        {
            ButtonClickSount();
            m_scrollContainerHelper.ScrollUp();
        });
        iGUIButtonActionWrapper.WrapButtonClickCallback(friendsOneNextButton, (sender) =>
        {
            ButtonClickSount();            
            m_scrollContainerHelper.ScrollDown();
        });
        iGUIButtonActionWrapper.WrapButtonClickCallback(friendsPrevPageButton, (sender) =>
        {
            ButtonClickSount();            
            m_scrollContainerHelper.ScrollPageUp();
        });
        iGUIButtonActionWrapper.WrapButtonClickCallback(friendsNextPageButton, (sender) =>
        {
            ButtonClickSount();            
            m_scrollContainerHelper.ScrollPageDown();
        });
        
    }
    
    private void ButtonClickSount()
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    void CalculateSlotsCount()
    {
        CalculateSlotsCount(friendsPanel.rect.width);
    }

    /// <summary>
    /// The width argument is the full panel width. The side margins, panel width minus scroll
    /// container width, are subtracted first. Example with panel 420 and container 400: width 400
    /// becomes 380, Floor(380/81) is 4, and 380-324=56 is not below 2*4=8, so there are 4 slots
    /// with a gap of Floor(56/3)=18.
    /// </summary>
    void CalculateSlotsCount(float width)
    {
        m_distanceBetweenObjects = m_initialDistanceBetweenObjects;
        // calculate margin from sides
        width -= (friendsPanel.rect.width - friendsSV.rect.width);

        if (width > _friendObjectWidth)
        {
            SlotsCount = (int) Math.Floor(width/_friendObjectWidth);

            // decease slot count until everything fit
            while (width - (_friendObjectWidth*SlotsCount) < m_distanceBetweenObjects*SlotsCount)
            {
                SlotsCount--;
            }

                   m_distanceBetweenObjects = (int)Math.Floor((width - _friendObjectWidth * SlotsCount) / (SlotsCount - 1));

        }
        else
        {
            // Too narrow for even one view, so there are no slots. CreateFriendViews then keeps
            // the views it already has.
            SlotsCount = 0;
        }

        LOG.Info(String.Format("CalculateSlotsCount: width({2}), Slots({0}), m_distanceBetweenObjects({1})", SlotsCount,
                               m_distanceBetweenObjects, width));
    }

    /// <summary>
    /// Sorts first, then deletes every Empty model and adds Max(1, SlotsCount - count) fresh ones.
    /// The strip is padded to full width and keeps at least one add-friend slot, unless the limit
    /// is reached. Only index 0 is enabled; the others are passive fillers. Example: 5 slots and 2
    /// friends give placeholders "0", "1", "2", and only "0" is clickable.
    /// </summary>
    private void RecreateEmptyObjects()
    {
        SortModelObjects();
        // The IDs are copied into an array first, so the dictionary can be changed inside the loop
        // below.
        var emptyObjects = m_friendObjects.Values.Where(obj => obj.State == FriendModel.FriendModelState.Empty).Select(obj=>obj.ID).ToArray();

        //remove old objects
        foreach (var emptyObject in emptyObjects)
        {
            LOG.Debug("Removing empty object, id: "+emptyObject);
            m_scrollContainerHelper.RemoveElement(m_friendObjects[emptyObject]);
            m_friendObjects.Remove(emptyObject);
        }

        int neededObjectsCount = Math.Max(1, SlotsCount - m_friendObjects.Count);

        if (m_friendObjects.Count >= m_maxFriendsCount)
            neededObjectsCount = 0;
        
        LOG.Debug("RecreateEmptyObjects: "+neededObjectsCount);
        
        for (int i = 0; i < neededObjectsCount; i++)
        {
            FriendModel model = new FriendModel(i, i!=0);
            m_friendObjects.Add(model.ID, model);
            // Only the last placeholder triggers a redraw, which avoids one redraw per added
            // model.
            if (i == (neededObjectsCount - 1))
                m_scrollContainerHelper.AddElement(model);
            else
                m_scrollContainerHelper.AddElementWithoutRedrawing(model);
        }
    }

    /// <summary>
    /// Grows the view list to SlotsCount and places the first SlotsCount views on one row at y 0,
    /// using the current gap. It then trims extra views from the end and removes them from the
    /// container. It returns a copy of the list, so the helper's array is not changed by later
    /// edits to the list.
    /// </summary>
    private SmartPrefab<iGUISmartPrefab_FriendObject>[] CreateFriendViews()
    {

        // create an additional view for containers
        for (int i = m_friendViews.Count; i < SlotsCount; i++)
        {
            var smartPrefab = SmartPrefab<iGUISmartPrefab_FriendObject>.Create(friendsSV);
            m_friendViews.Add(smartPrefab);
        }

        // get view positions

        for (int i = 0; i < SlotsCount; i++)
        {
            var smartPrefab = m_friendViews[i];
            // The helper returns positions for all SlotsCount slots. Only this view's index is
            // used.
            var position = GUIHelper.GetPositionFromGizmo(friendsSV, smartPrefab.GuiElement, SlotsCount, m_distanceBetweenObjects, true, false);
            var pos = position[i];
            pos.y = 0;
            smartPrefab.GuiElement.setPositionAndSize(pos);
        }

        // remove extra views
        while (m_friendViews.Count > SlotsCount && SlotsCount != 0)
        {
            friendsSV.removeElement(m_friendViews.Last().GuiElement);
            m_friendViews.Remove(m_friendViews.Last());
        }

        LOG.Debug("CreateFriendViews: " + m_friendViews.Count);
        return m_friendViews.ToArray();
    }


    /// <summary>
    /// The three handlers below forward view clicks to the public events, but only when a
    /// subscriber exists.
    /// </summary>
    void OnFriendClicked(iGUISmartPrefab_FriendObject sender)
    {
        if (FriendClicked != null)
            FriendClicked(sender);
    }

    private void OnPendingFriendClicked(iGUISmartPrefab_FriendObject sender)
    {
        if (PendingFriendClicked != null)
            PendingFriendClicked(sender);
    }

    private void OnAddFriendClicked()
    {
        if (AddFriendClicked != null)
            AddFriendClicked();
    }

    void SortModelObjects()
    {
        // The comparer is reversed (y against x), which gives descending Level: default friend,
        // then neighbours, then requests and placeholders.
        m_scrollContainerHelper.SortObjects((x, y) => y.Level.CompareTo(x.Level));
    }

    #endregion

    #region Friends Actions



    /// <summary>
    /// Neighbours and then requests are added without redrawing. The redraw comes from the final
    /// AddElement in RecreateEmptyObjects, when it adds a placeholder. An ID already in the map
    /// makes Dictionary.Add throw. Afterwards the strip scrolls to whichever model the dictionary
    /// enumerates first.
    /// </summary>
    public void SetObjects(FriendModel[] requestedFriends, FriendModel[] neighbours)
    {
        LOG.Debug("SetObjects: " + (requestedFriends.Length + neighbours.Length));

        foreach (FriendModel neighbour in neighbours)
        {
            LOG.Debug("Setting neighbour: "+neighbour);
            m_friendObjects.Add(neighbour.ID, neighbour);
            m_scrollContainerHelper.AddElementWithoutRedrawing(neighbour);
        }

        foreach (FriendModel requestedFriend in requestedFriends)
        {
            LOG.Debug("Setting requested friend: "+requestedFriend);
            m_friendObjects.Add(requestedFriend.ID, requestedFriend);
            m_scrollContainerHelper.AddElementWithoutRedrawing(requestedFriend);
        }

        RecreateEmptyObjects();

        m_scrollContainerHelper.ScrollTo(m_friendObjects.First().Value);
    }

    public void AddNeighbours(FriendModel[] neighbours)
    {
        LOG.Debug("AddNeighbours: " + neighbours.Length);

        foreach (FriendModel neighbour in neighbours)
        {
            LOG.Debug("Adding neighbour: " + neighbour);
            // A duplicate is logged and skipped rather than thrown, unlike SetObjects. Each
            // accepted neighbour is added with a redraw.
            if(IsFriendObjectPresent(neighbour.ID))
            {
                LOG.Error("neighbour is already added: "+neighbour.ID);
                continue;
            }
            
            m_friendObjects.Add(neighbour.ID, neighbour);
            m_scrollContainerHelper.AddElement(neighbour);
        }

        RecreateEmptyObjects();
    }

    public void AddRequestedFriends(FriendModel[] requestedFriends)
    {
        LOG.Debug("AddRequestedFriends: " + requestedFriends.Length);

        foreach (FriendModel requestedFriend in requestedFriends)
        {
            LOG.Debug("Adding requested friend: " + requestedFriend);
            // Same duplicate handling as AddNeighbours: log, skip, and redraw after each accepted
            // add.
            if(IsFriendObjectPresent(requestedFriend.ID))
            {
                LOG.Error("requested friend is already added: "+requestedFriend.ID);
                continue;
            }

            m_friendObjects.Add(requestedFriend.ID, requestedFriend);
            m_scrollContainerHelper.AddElement(requestedFriend);
        }

        RecreateEmptyObjects();
    }

    public bool IsFriendObjectPresent(string friendId)
    {
        LOG.Debug("IsFriendObjectPresent: " + friendId);
        // Scans every model. Every add in this class uses model.ID as the key, so the result
        // matches a key lookup.
        return Array.Exists(m_friendObjects.Values.ToArray(), obj => obj.ID.Equals(friendId));
    }

    /// <summary>
    /// Removes Requested friend from the controller, and recreates empty fillers behind.
    /// </summary>
    public void RemoveFriendObject(string friendId)
    {
        LOG.Debug("RemoveFriendObject: " + friendId);
        // An unknown ID is logged and ignored. A known ID is removed whatever its State,
        // placeholders included.
        if (!m_friendObjects.ContainsKey(friendId))
        {
            LOG.Error("Can't remove not existing requested friend: " + friendId);
            return;
        }

        m_scrollContainerHelper.RemoveElement(m_friendObjects[friendId]);
        m_friendObjects.Remove(friendId);

        RecreateEmptyObjects();
    }

    /// <summary>
    /// An existing model with the same ID, such as the pending request, is replaced by the
    /// neighbour model. If there is none, the neighbour is simply added. Either way the
    /// placeholders are rebuilt.
    /// </summary>
    public void MakeRequestedFriendAsNeighbour(FriendModel neighbour)
    {
        LOG.Debug("MakeRequestedFriendAsNeighbour: " + neighbour);
        
        if (IsFriendObjectPresent(neighbour.ID))
        {
            LOG.Debug("Requested friend is found and will be deleted.");
            m_scrollContainerHelper.RemoveElement(m_friendObjects[neighbour.ID]);
            m_friendObjects.Remove(neighbour.ID);
        }
        m_friendObjects.Add(neighbour.ID, neighbour);
        m_scrollContainerHelper.AddElement(neighbour);
        RecreateEmptyObjects();
    }
    #endregion

    /// <summary>
    /// Order matters. Placeholders need the new SlotsCount, and the resized view set is handed to
    /// the helper after the models are in place.
    /// </summary>
    public void ReCalculateSlotsCount()
    {
        LOG.Debug("ReCalculateSlotsCount");
        CalculateSlotsCount();
        RecreateEmptyObjects();
        m_scrollContainerHelper.UpdateObjectViews(CreateFriendViews());
    }

    /// <summary>
    /// screenWidth is treated as the whole panel width. The side margins are still subtracted
    /// inside CalculateSlotsCount.
    /// </summary>
    public void ReCalculateSlotsCount(int screenWidth)
    {
        LOG.Debug("ReCalculateSlotsCount: " + screenWidth);
        CalculateSlotsCount(screenWidth);
        RecreateEmptyObjects();
        m_scrollContainerHelper.UpdateObjectViews(CreateFriendViews());
    }

    private int GetObjectsCount()
    {
        // The count includes Empty placeholders as well as real friends.
        return m_friendObjects.Count;
    }
}
