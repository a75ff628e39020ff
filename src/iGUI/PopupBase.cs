/*
 * Shows a popup panel beside an anchor rectangle, with a pointer arrow aimed at the anchor. Create
 * builds a modal window over the root that holds a style-less close button and the popup
 * container, so a click outside the panel dismisses the popup; Show also calls SetPosition.
 * SetPosition asks GetBestPosition for the best-scoring panel rectangle on one of the four sides
 * of the anchor. It then moves the popup so the panel lands there, and enables and places the
 * matching arrow. Dismiss tears down the modal window once and raises Dismissed.
 */
using System;
using iGUI;
using UnityEngine;
using log4net;
using IxleNor.Common;

namespace iGUI
{

	public partial class PopupBase : SmartObjectBase
	{
		/// <summary>
		/// Side of the anchor on which the panel is placed; the arrow that is shown points the
		/// opposite way.
		/// </summary>
		private enum PositionType
		{
			Left,
			Right,
			Top,
			Bottom
		}
		public event SmartObjectEventHandler Dismissed;
		
        private static ILog LOG = LogManager.GetLogger(typeof(PopupBase));
		
        #region Static
		
		/// <summary>
		/// Builds the modal window, with the close button at order 0 and the popup container at
		/// order 1. It then creates the prefab of T inside the container. The popup it returns is
		/// not positioned yet, so call SetPosition or use Show.
		/// </summary>
		public static SmartPrefab<T> Create<T>() where T:PopupBase
		{			
			var modalWindow = iGUIRoot.instance.addElement<iGUIWindow>(new Rect(0, 0, 1, 1));
			modalWindow.style = new GUIStyle();
			modalWindow.bringToFrontLate();
			modalWindow.isModal = true;
			modalWindow.autoPadding = false;
			modalWindow.padding = new RectOffset(0, 0, 0, 0);
			
			var closeButton = modalWindow.addElement<iGUIButton>(new Rect(0, 0, 1, 1));
			closeButton.style = new GUIStyle();
			closeButton.setOrder(0);
			closeButton.setPositionAndSize(new Rect(0, 0, 1, 1));
			
			var popup = modalWindow.addElement<iGUIContainer>(new Rect(0, 0, 1, 1));
			popup.setOrder(1);
			var prefab = SmartPrefab<T>.Create(popup);
			var script = prefab.Script;			
			script.SetContainerWindow(modalWindow, closeButton);			
			return prefab;
		}
		
		/// <summary>
		/// Creates the popup and places it against anchorRect, which must be in the same absolute
		/// coordinates that getAbsoluteRect returns.
		/// </summary>
		public static SmartPrefab<T> Show<T>(Rect anchorRect) where T:PopupBase
		{
			var prefab = Create<T>();
			var script = prefab.Script;
			script.SetPosition(anchorRect);
			return prefab;
		}
		#endregion

		[NonSerialized]
		private iGUIContainer m_popup;
		
		[NonSerialized]
		private iGUIImage m_pointerDown;
		
		[NonSerialized]
		private iGUIImage m_pointerLeft;
		
		[NonSerialized]
		private iGUIImage m_pointerRight;
		
		[NonSerialized]
		private iGUIImage m_pointerUp;
		
		[NonSerialized]
		private iGUIPanel m_panel;
		
		/// <summary>
		/// The last anchor passed to SetPosition, in absolute screen coordinates.
		/// </summary>
		private Rect m_anchorRect;
		
		/// <summary>
		/// Arrow sizes, and the inset kept between an arrow and the panel's corners. BindComponents
		/// loads these values and Init scales them by dpiScale.
		/// </summary>
		private float m_topBottomArrowXOffset;
		private Vector2 m_topBottomArrowSize;
		private float m_leftRightArrowYOffset;
		private Vector2 m_leftRightArrowSize;
		/// <summary>
		/// These are set only by SetContainerWindow and cleared by Dismiss, which treats a missing
		/// m_modalWindow as already dismissed.
		/// </summary>
		private iGUIButton m_closeButton;
		private iGUIWindow m_modalWindow;
		
		protected override void Init()
		{
			BindComponents(out m_popup, 
			               out m_pointerLeft, 
			               out m_pointerRight, 
			               out m_pointerUp, 
			               out m_pointerDown, 
			               out m_panel,
			               out m_topBottomArrowSize,
			               out m_topBottomArrowXOffset,
			               out m_leftRightArrowSize,
			               out m_leftRightArrowYOffset);
			
			// The arrow metrics are scaled once here, so they share units with the absolute
			// rectangles used in SetPosition.
			var dpiScale = m_popup.root.dpiScale;
			m_topBottomArrowXOffset *= dpiScale;
			m_topBottomArrowSize *= dpiScale;
			m_leftRightArrowYOffset *= dpiScale;
			m_leftRightArrowSize *= dpiScale;
		}
		
		private void SetContainerWindow(iGUIWindow modalWindow, iGUIButton closeButton)
		{
			m_modalWindow = modalWindow;
			m_closeButton = closeButton;
			
			// A click on the full-size close button, which lies behind the popup container,
			// dismisses the popup.
			m_closeButton.WrapButtonClickCallback(closeButton_click);
		}
		
		private void closeButton_click(iGUIElement caller)
		{
            LOG.Debug(Time.frameCount + " popup close click");
			
			Dismiss();
		}
		
		public void Dismiss()
		{
			// Unity's boolean test also fails for a destroyed window, so a repeated call does
			// nothing and Dismissed fires only once per window.
			if (m_modalWindow)
			{
                LOG.Debug(Time.frameCount + " popup dismissed");
				
				// Children are removed and the window is detached from its parent before the
				// window component is destroyed.
				m_modalWindow.removeAll();
				m_modalWindow.RemoveFromParent();
				UnityEngine.Object.Destroy(m_modalWindow);
				
				m_modalWindow = null;
				m_closeButton = null;
				
				OnDismiss();
			}
		}
		
		protected virtual void OnDismiss()
		{
			if (Dismissed != null)
				Dismissed(this);
		}
		
		
		public void SetPosition(Rect anchorRect)
		{
			var parentContainer = m_popup.GetParentContainer();
			// SetPositionFixed places the popup by coordinates; a non-Free layout on the parent
			// only produces a warning and is not changed.
			if (parentContainer.layout != iGUILayout.Free)
			{
                LOG.WarnFormat("Parent container should have Free layout to show popup properly.\ncontainer:{0} layout:{1}",
				            parentContainer,
				            parentContainer.layout);
			}
			
			m_anchorRect = anchorRect;
			
			// All three rectangles are absolute, the same space as anchorRect and the candidate
			// rectangles.
			var screenRect = m_popup.root.getAbsoluteRect();
			var popupRect = m_popup.getAbsoluteRect();
			var panelRect = m_panel.getAbsoluteRect();
			PositionType positionType;
			var bestPosition = GetBestPosition(panelRect, m_anchorRect, screenRect, out positionType, 
                                               m_leftRightArrowSize.x,
			                                   m_leftRightArrowSize.y,
			                                   m_leftRightArrowYOffset,
			                                   m_topBottomArrowSize.x,
			                                   m_topBottomArrowSize.y,
			                                   m_topBottomArrowXOffset
			                                   );
			
			// The panel may sit at an offset inside the popup container, so the whole popup is
			// shifted by that offset to put the panel itself on bestPosition. For example, a panel
			// at (20,30) inside the popup with the best position at (400,100) gives a popup origin
			// of (380,70).
			var panelXYInPopup = new Vector2(panelRect.x - popupRect.x, panelRect.y - popupRect.y);
            var bestPanelXYInScreen = new Vector2(bestPosition.x - panelXYInPopup.x, bestPosition.y - panelXYInPopup.y);
                            

            var parent = m_popup.container as iGUIContainer;
			// The screen point is converted into the parent's client coordinates before the popup
			// is placed.
			m_popup.SetPositionFixed(parent.PointToClient(bestPanelXYInScreen));
			
			// Every arrow is hidden first, so after repeated calls only the arrow chosen below is
			// visible.
			m_pointerLeft.setEnabled(false);
			m_pointerRight.setEnabled(false);
			m_pointerUp.setEnabled(false);
			m_pointerDown.setEnabled(false);
			
            
            iGUIElement activeArrow = null;
            // The arrow is on the side of the panel that faces the anchor; for example, a panel
            // placed left of the anchor uses the right-hand pointer.
            switch (positionType)
            {
                case PositionType.Left:
                    activeArrow = m_pointerRight;
                    break;
                case PositionType.Right:
                    activeArrow = m_pointerLeft;
                    break;
                    
                case PositionType.Top:
                    activeArrow = m_pointerDown;
                    break;
                case PositionType.Bottom:
                    activeArrow = m_pointerUp;
                    break;
            }
			
			// Each of the four PositionType cases assigns an arrow, so activeArrow is set by this
			// point.
			activeArrow.setEnabled(true);
            
            var activeArrowContainer = activeArrow.GetParentContainer();
            
			var activeArrowPosition = activeArrow.positionAndSize.GetPosition();   
            
            var activeArrowInScreen = activeArrowContainer.PointToScreen(activeArrowPosition);
            
            
            float activeArrowXInScreen = activeArrowInScreen.x;
            float activeArrowYInScreen = activeArrowInScreen.y;
            
            switch (positionType)
            {
                case PositionType.Left:
                case PositionType.Right:
                    // The arrow is centred on the overlap between the anchor's span and the
                    // panel's span inset by the offset plus half the arrow, and that centre is
                    // then turned into the arrow's top edge. For example, with anchor y 100..140,
                    // panel y 80..280, offset 10 and arrow height 20: min = max(100, 100) = 100,
                    // max = min(140, 260) = 140, and top = 120 - 10 = 110.
                    float arrowMinY = Mathf.Max(m_anchorRect.yMin, bestPosition.yMin + m_leftRightArrowYOffset + m_leftRightArrowSize.y / 2);
                    float arrowMaxY = Mathf.Min(m_anchorRect.yMax, bestPosition.yMax - m_leftRightArrowYOffset - m_leftRightArrowSize.y / 2);
                    
                    activeArrowYInScreen = (arrowMaxY + arrowMinY) / 2 - m_leftRightArrowSize.y / 2;
                    break;
                case PositionType.Top:
                case PositionType.Bottom:
                    // The same rule is applied on the x axis for arrows above or below the panel.
                    float arrowMinX = Mathf.Max(m_anchorRect.xMin, bestPosition.xMin + m_topBottomArrowXOffset + m_topBottomArrowSize.x / 2);
                    float arrowMaxX = Mathf.Min(m_anchorRect.xMax, bestPosition.xMax - m_topBottomArrowXOffset - m_topBottomArrowSize.x / 2);
                    
                    activeArrowXInScreen = (arrowMaxX + arrowMinX) / 2 - m_topBottomArrowSize.x / 2;            
                    break;
            }

			// Only the coordinate along the panel edge is recomputed; the other coordinate keeps
			// the arrow's designed position.
			activeArrow.setPosition(activeArrowContainer.PointToClient(new Vector2(activeArrowXInScreen, activeArrowYInScreen)));
		}
		
		/// <summary>
		/// Scores 36 candidate panel rectangles, nine on each side of the anchor, returns the best
		/// one and reports its side in positionType. The score is 1000 times the fraction of the
		/// panel inside screenRect, plus 10 times the slot's closeness to the middle slot (0 to
		/// 40), plus a side weight of 4 for right, 3 for left, 2 for top and 1 for bottom. Only a
		/// strictly higher score replaces the current best, so a tie keeps the earlier candidate.
		/// </summary>
		private static Rect GetBestPosition(Rect panelRect, 
		                                    Rect anchorRect, 
		                                    Rect screenRect, 
		                                    out PositionType positionType,
		                                    
		                                    float leftRightArrowWidth,
		                                    float leftRightArrowHeight,
		                                    float leftRightArrowYOffset,
		                                    
		                                    float topBottomArrowWidth,
		                                    float topBottomArrowHeight,
		                                    float topBottomArrowXOffset)
		{
			// These are the ranges for the panel's top and left edges. At the minimum, the panel's
			// far end still reaches into the anchor by the arrow size plus the offset. At the
			// maximum, its near end starts that same distance inside the anchor's far edge, so the
			// arrow has room at both ends.
			float minY = anchorRect.yMin - panelRect.height + leftRightArrowHeight + leftRightArrowYOffset;
			float maxY = anchorRect.yMax - leftRightArrowHeight - leftRightArrowYOffset;
			float minX = anchorRect.xMin - panelRect.width + topBottomArrowWidth + topBottomArrowXOffset;
			float maxX = anchorRect.xMax - topBottomArrowWidth - topBottomArrowXOffset;
			
			float panelArea = panelRect.GetArea();
			// Starting from float.MinValue lets a finite first score replace the zero rectangle
			// and the Right default.
			float largestScore = float.MinValue;
			Rect mostlyVisibleRect = new Rect(0, 0, 0, 0);
			positionType = PositionType.Right;
			
			var verticalWeight = 4;
			for (int y = 0; y < 9; y++)
			{
				// On the right side, the panel starts past the anchor's right edge, with a gap
				// equal to the width of the left/right arrow.
				var additionalX = anchorRect.xMax + leftRightArrowWidth;
				// Slot 0 puts the top edge at minY and slot 8 puts it at maxY, in eight equal
				// steps.
				var positionY = minY + y * (maxY - minY) / 8;
				
				var stickedRect = new Rect(additionalX, positionY, panelRect.width, panelRect.height);
				// A panel that is half off-screen scores 500 here. Visibility outweighs the
				// central bonus and the side weight, so a fully visible edge slot (1000 + 0 + 4 =
				// 1004) beats a centred slot with 10% hidden (900 + 40 + 4 = 944).
				var score = 1000 * stickedRect.GetIntersectionArea(screenRect) / panelArea;
				
				var centralScore = 10 * (4 - Math.Abs(y - 4));
				var totalScore = score + centralScore + verticalWeight;
				if (totalScore > largestScore)
				{
					largestScore = totalScore;
					mostlyVisibleRect = stickedRect;
					positionType = PositionType.Right;
				}
			}

			verticalWeight = 3;			
			for (int y = 0; y < 9; y++)
			{
				// On the left side, the panel ends that same gap before the anchor's left edge.
				var additionalX = anchorRect.xMin - leftRightArrowWidth - panelRect.width; 
				var positionY = minY + y * (maxY - minY) / 8;
				
				var stickedRect = new Rect(additionalX, positionY, panelRect.width, panelRect.height);
				var score = 1000 * stickedRect.GetIntersectionArea(screenRect) / panelArea;
				
				var centralScore = 10 * (4 - Math.Abs(y - 4));
				var totalScore = score + centralScore + verticalWeight;
				if (totalScore > largestScore)
				{
					largestScore = totalScore;
					mostlyVisibleRect = stickedRect;
					positionType = PositionType.Left;
				}
			}
			
			var horizWeight = 2;
			for (int x = 0; x < 9; x++)
			{
				var positionX = minX + x * (maxX - minX) / 8;
				// Above the anchor, the panel's bottom sits one top/bottom arrow height above the
				// anchor's top.
				var additionalY = anchorRect.yMin - topBottomArrowHeight - panelRect.height; 
				
				var stickedRect = new Rect(positionX, additionalY, panelRect.width, panelRect.height);
				var score = 1000 * stickedRect.GetIntersectionArea(screenRect) / panelArea;
				
				var centralScore = 10 * (4 - Math.Abs(x - 4));
				var totalScore = score + centralScore + horizWeight;
				if (totalScore > largestScore)
				{
					largestScore = totalScore;
					mostlyVisibleRect = stickedRect;
					positionType = PositionType.Top;
				}
			}			

			horizWeight = 1;	
			for (int x = 0; x < 9; x++)
			{
				var positionX = minX + x * (maxX - minX) / 8;
				// Below the anchor, the panel's top sits one top/bottom arrow height under the
				// anchor's bottom.
				var additionalY = anchorRect.yMax + topBottomArrowHeight; 
				
				var stickedRect = new Rect(positionX, additionalY, panelRect.width, panelRect.height);
				var score = 1000 * stickedRect.GetIntersectionArea(screenRect) / panelArea;
				
				var centralScore = 10 * (4 - Math.Abs(x - 4));
				var totalScore = score + centralScore + horizWeight;
				if (totalScore > largestScore)
				{
					largestScore = totalScore;
					mostlyVisibleRect = stickedRect;
					positionType = PositionType.Bottom;
				}
			}			

			return mostlyVisibleRect;
		}

	}
}
