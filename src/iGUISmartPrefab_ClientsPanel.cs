/*
 * Keeps an ordered list of client models for a side panel and shows them through a scroll helper
 * that maps the models onto two reused view slots. SetNewClient turns the model at
 * m_currentWaitingClientIndex into a ready client and moves the index on. ServeClient removes a
 * served model and appends a fresh waiting one. SetClientsCount grows or trims the list from the
 * end. Each change to the list also updates the show/hide arrows and the hit area. The left and
 * right arrows only raise VisibilityButtonClicked, and the Visibility property does the actual
 * sliding.
 */
using System;
using System.Collections.Generic;
using iGUI;
using IxleNor;
using SocialFishing.Catalog;
using SocialFishing;
using UnityEngine;

public class iGUISmartPrefab_ClientsPanel : SmartObjectBase
{
    const int _distanceBetweenClients = 10;

    public event Action VisibilityButtonClicked;

    /// <summary>
    /// Per-slot state that the scroll helper draws: isWaiting picks the view mode, progress is
    /// shown while waiting, and clientType is shown once the client is ready.
    /// </summary>
    private class ClientModel
    {
        public bool isWaiting { get; set; }
        public ClientType clientType { get; set; }
        public iGUISmartPrefab_ClientObject.ClientProgressValues progress { get; set; }
        public Action<ClientType, object> clientSelected { get; set; }

        public void OnClientSelected()
        {
            AudioManager.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
            // The model passes itself as the object argument, and ServeClient later casts it back
            // to find this entry.
            clientSelected(clientType, this);
        }
    }

    [HideInInspector]
    public iGUIContainer clientsContainer;
    [HideInInspector]
    public iGUIContainer questDownButtonContainer;
    [HideInInspector]
    public iGUIContainer questUpButtonContainer;
    [HideInInspector]
    public iGUIButton questDownButton;
    [HideInInspector]
    public iGUIButton questUpButton;
    [HideInInspector]
    public iGUIButton questLeftButton;
    [HideInInspector]
    public iGUIButton questRightButton;
    [HideInInspector]
    public iGUIContainer questsSW;
    [HideInInspector]
    public iGUIContainer hitAreaContainer;
    

    private List<ClientModel> m_clientObjects;
    /// <summary>
    /// Index of the next model that SetNewClient fills; SetClientProgress also writes its progress
    /// to this model.
    /// </summary>
    private int m_currentWaitingClientIndex;
    private bool m_visibility;

    private iGUIScrollContainerHelper<ClientModel, SmartPrefab<iGUISmartPrefab_ClientObject>> m_scrollContainerHelper;

    private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(iGUISmartPrefab_ClientsPanel));

    #region iGUIPrefabBase
    public iGUIElement GetRootElement()
    {
        return clientsContainer;
    }

    protected override void Init()
    {
        var clientViewArray = CreateClientViews();
        // The helper gets the two views and six callbacks: one draws a model into a view, one
        // clears a view, and four set the up/down arrows' enabled and passive states.
        m_scrollContainerHelper = new iGUIScrollContainerHelper<ClientModel, SmartPrefab<iGUISmartPrefab_ClientObject>>(
               clientViewArray
             , (model, view) =>
             {
                 LOG.Debug("setViewDataFunc: "  + model.isWaiting);
                 view.GuiElement.enabled = true;
                 if (model.isWaiting)
                 {
                     view.Script.SetWaitingClient(model.progress);
                 }
                 else
                 {
                     // Ready views get a click handler that plays the click sound and forwards to
                     // the model's clientSelected.
                     view.Script.SetReadyClient(model.clientType.XmlModel.Image, () =>
                     {
                         model.OnClientSelected();
                     }); 
                 }
             }
             , view =>
             {
                 LOG.Debug("hideViewDataFunc");
                 // The callback is dropped before hiding so that a reused view can't call into a
                 // model it no longer shows.
                 view.Script.ReleaseButtonClickCallback();
                 view.GuiElement.enabled = false;
             }
             , visible =>
             {
                 questUpButton.enabled = visible;
             }
             , visible =>
             {
                 questDownButton.enabled = visible;
             }
             , passive =>
             {
                 questUpButton.passive = passive;
             }
             , passive =>
             {
                 questDownButton.passive = passive;
             });

        // The list must exist before SetClientsCount runs; with an empty list, SetClientsCount(0)
        // changes nothing.
        m_clientObjects = new List<ClientModel>();
        m_currentWaitingClientIndex = 0;

        SetClientsCount(0);

        m_visibility = true;

        iGUIButtonActionWrapper.WrapButtonClickCallback(questUpButton, caller => 
        {
            m_scrollContainerHelper.ScrollPageUp();
        });

        iGUIButtonActionWrapper.WrapButtonClickCallback(questDownButton, caller => 
        {
            m_scrollContainerHelper.ScrollPageDown();
        });

        iGUIButtonActionWrapper.WrapButtonClickCallback(questLeftButton, OnVisibilityButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(questRightButton, OnVisibilityButtonClick);

        UpdateHitArea();
    }
    #endregion

    private void OnVisibilityButtonClick(iGUIElement caller)
    {
        if(VisibilityButtonClicked != null)
        {
            VisibilityButtonClicked();
        }
    }

    public bool IsEmpty
    {
        get
        {
            return m_clientObjects.Count == 0;
        }
    }

    public bool Visibility
    {
        get
        {
            return m_visibility;
        }
        set
        {
            LOG.Debug("ChangeVisibility, from " + m_visibility + " to " + value);

            // Nothing happens when the value is unchanged or there are no clients; in that case
            // m_visibility also keeps its old value.
            if (m_visibility == value || m_clientObjects.Count == 0)
            {
                return;
            }

            m_visibility = value;

            var pos = clientsContainer.rect;
            pos.y = 0.5f;

            if (m_visibility)
            {
                pos.x = 0f;
                questsSW.enabled = true;
                questLeftButton.enabled = false;
                questRightButton.enabled = true;
            }
            else
            {
                // Hidden means shifted right by the container's own width. Only the arrow that
                // would reverse the current state is enabled.
                pos.x = clientsContainer.rect.width;
                questsSW.enabled = false;
                questLeftButton.enabled = true;
                questRightButton.enabled = false;
            }

            clientsContainer.moveTo(pos, 0f);
        }
    }

    private void UpdateShowHideButtonsVisibility()
    {
        if (m_clientObjects.Count > 0)
        {
            if (m_visibility)
            {
                questLeftButton.enabled = false;
                questRightButton.enabled = true;
            }
            else
            {
                questLeftButton.enabled = true;
                questRightButton.enabled = false;
            }
        }
        else
        {
            questLeftButton.enabled = false;
            questRightButton.enabled = false;
        }
    }
    
    private SmartPrefab<iGUISmartPrefab_ClientObject>[] CreateClientViews()
    {
        // Only two views are built; the scroll helper reuses them for any number of models.
        const int count = 2;

        var results = new List<SmartPrefab<iGUISmartPrefab_ClientObject>>();
        for (int i = 0; i < count; i++)
        {
            var clientView = SmartPrefab<iGUISmartPrefab_ClientObject>.Create(questsSW);
            results.Add(clientView);

            // Slot positions for both views are computed inside questsSW, and x is forced to 0.
            var pos = GUIHelper.GetPositionFromGizmo(questsSW, clientView.GuiElement, count, _distanceBetweenClients)[i];
            pos.x = 0;
            clientView.GuiElement.setPositionAndSize(pos);
        }

        return results.ToArray();
    }

    private void UpdateHitArea( )
    {
        try
        {
            // Two or more clients fill the whole hit area, one client gets half its height, and
            // none gets a zero rect; exceptions from setPositionAndSize are only logged.
            if ( m_clientObjects.Count > 1 )
            {
                hitAreaContainer.setPositionAndSize( new Rect( 0f, 0f, 1f, 1f ) );
            }
            else if( m_clientObjects.Count > 0 )
            {
                hitAreaContainer.setPositionAndSize( new Rect( 0f, 0f, 1f, 0.5f ) );
            }
            else
            {
                hitAreaContainer.setPositionAndSize( new Rect( 0f, 0f, 0f, 0f ) );
            }
        }
        catch ( Exception e )
        {
            LOG.Warn("Clients panel hitAreaContainer.setPositionAndSize exception: " + e);
        }
    }

    #region PUBLIC_API

    public void SetClientsCount(int count)
    {
        LOG.Debug("ClientsPanel:SetClientsCount: " + count);

        // Trims from the end or appends waiting models until the list has exactly count entries;
        // an equal count does nothing.
        if (count < m_clientObjects.Count)
        {
            LOG.Debug("ClientsPanel:SetClientsCount, RemoveClients: " + (m_clientObjects.Count - count));
            RemoveClients(m_clientObjects.Count - count);
        }
        else if (count > m_clientObjects.Count)
        {
            LOG.Debug("ClientsPanel:SetClientsCount, AddWaitingClient: " + (count - m_clientObjects.Count));
            while (count > m_clientObjects.Count)
            {
                AddWaitingClient();
            }
        }
    }

    public void SetNewClient(ClientType clientType, Action<ClientType, object> clickCallback)
    {
        LOG.Debug("ClientsPanel:SetNewClient: " + clientType.XmlModel.id);

        IxleNor.Debug.Assert(m_currentWaitingClientIndex < m_clientObjects.Count, m_currentWaitingClientIndex + "/" + m_clientObjects.Count);

        ClientModel clientModel = m_clientObjects[m_currentWaitingClientIndex];
        clientModel.isWaiting = false;
        clientModel.clientType = clientType;
        // A model from AddWaitingClient starts with clientSelected null, so after this it holds
        // the single handler.
        clientModel.clientSelected += clickCallback;

        m_scrollContainerHelper.UpdateView(m_clientObjects[m_currentWaitingClientIndex]);

        m_currentWaitingClientIndex++;
    }

    public void ServeClient(object clientModel)
    {
        int index = m_clientObjects.IndexOf( ( ClientModel )clientModel );

        IxleNor.Debug.Assert(index != -1 && m_currentWaitingClientIndex != index, m_currentWaitingClientIndex + "/" + index);

        LOG.Debug("ClientsPanel:ServeClient, index: " + index);

        // The served model leaves both the helper and the list, and a new waiting model is
        // appended so the count stays the same.
        m_scrollContainerHelper.RemoveElement((ClientModel)clientModel);
        m_clientObjects.Remove((ClientModel)clientModel);
        AddWaitingClient();

        // The index moves down when the removed entry sat before it; e.g. with [ready, ready,
        // waiting] and index 2, serving entry 0 gives [ready, waiting, waiting] and index 1.
        if (m_currentWaitingClientIndex > index)
        {
            m_currentWaitingClientIndex--;
        }
    }

    public void SetClientProgress(iGUISmartPrefab_ClientObject.ClientProgressValues progress)
    {
        if (progress == iGUISmartPrefab_ClientObject.ClientProgressValues.PR_100)
        {
            LOG.Debug(string.Format("ClientsPanel:SetClientProgress: {0}({1})", progress, m_currentWaitingClientIndex));
        }
        else
        {
            LOG.Debug(string.Format("ClientsPanel:SetClientProgress: {0}({1})", progress, m_currentWaitingClientIndex));
        }

        // Progress applies only to the model at the waiting index, which must exist and still be
        // waiting.
        IxleNor.Debug.Assert(m_clientObjects.Count > 0, m_clientObjects.Count.ToString());
        IxleNor.Debug.Assert(m_currentWaitingClientIndex < m_clientObjects.Count, m_currentWaitingClientIndex + "/" + m_clientObjects.Count);
        IxleNor.Debug.Assert(m_clientObjects[m_currentWaitingClientIndex].isWaiting, m_currentWaitingClientIndex + "/" + m_clientObjects.Count);

        ClientModel clientModel = m_clientObjects[m_currentWaitingClientIndex];
        clientModel.progress = progress;

        m_scrollContainerHelper.UpdateView(clientModel);
    }
    #endregion

    private void AddWaitingClient()
    {
        LOG.Debug("ClientsPanel:AddWaitingClient");

        var client = new ClientModel()
        {
            isWaiting = true,
            progress = iGUISmartPrefab_ClientObject.ClientProgressValues.PR_0,
            clientSelected = null,
            clientType = null
        };

        m_clientObjects.Add(client);
        m_scrollContainerHelper.AddElement(client);

        UpdateShowHideButtonsVisibility();
        UpdateHitArea();
    }

    private void RemoveClients(int count)
    {
        LOG.Debug("ClientsPanel:RemoveClients: " + count + "/" + m_clientObjects.Count);

        IxleNor.Debug.Assert(count <= m_clientObjects.Count);

        for (int i = 0; i < count; i++)
        {
            // Each pass removes the last model, from the helper first and then from the list.
            var clientModel = m_clientObjects[m_clientObjects.Count - 1];
            m_scrollContainerHelper.RemoveElement(clientModel);
            m_clientObjects.RemoveAt(m_clientObjects.Count - 1);
        }

        // Clamps the waiting index to the new count; e.g. three ready clients with index 3,
        // trimmed to one, leave index 1.
        if (m_currentWaitingClientIndex > m_clientObjects.Count)
        {
            m_currentWaitingClientIndex = m_clientObjects.Count;
        }

        UpdateShowHideButtonsVisibility();
        UpdateHitArea();
    }
}
