/*
 * Builds one collection section: a title above a list of item cells, one cell per food id up to
 * the config maximum. reloadView stores the event data, sets the title and hooks the list's
 * renderer and click handler. It then sizes the list and this component to fit. The list calls
 * itemRenderer for each index: cells below historyFoodId are filled, and the rest are locked.
 * Clicking an unlocked, unclaimed cell plays its animation and claims its reward.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace CollectUI
{
    public class CollectCommonNode : GComponent
    {
        private EventData _eventData;
        private GList _list;

        public CollectTitleNode titleNode;
        public CollectCommonListNode listNode;
        public const string URL = "ui://ahxreagfpvl94";

        public static CollectCommonNode CreateInstance()
        {
            return (CollectCommonNode)UIPackage.CreateObject("CollectUI", "CollectCommonNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            // These casts depend on the package's child order: index 0 must be the title node and
            // index 1 the list node.
            titleNode = (CollectTitleNode)GetChildAt(0);
            listNode = (CollectCommonListNode)GetChildAt(1);
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // This runs after ConstructFromXML, so listNode is already assigned here.
            _list = listNode.list;
            _list.scrollItemToViewOnClick = false;
        }

        public void reloadView(EventData eventData)
        {
            _eventData = eventData;

            if (_eventData.isEvent)
            {
                titleNode.titleLabel.text = _eventData.uiData.name;
            }
            else
            {
                titleNode.titleLabel.text = Common.LocalizedStringForKey("COMMON", true);
            }
            _list.itemRenderer = this.itemRenderer;
            _list.onClickItem.Add(clickItemEvent);
            // Setting numItems makes the list call itemRenderer, so the renderer has to be
            // assigned first, as it is above.
            _list.numItems = _eventData.config.MaxFoodId;
            _list.ResizeToFit(_eventData.config.MaxFoodId);

            // The height is the list plus the title. For example, a list viewHeight of 600 and a
            // title height of 80 give 680 for both listNode and this component.
            listNode.height = _list.viewHeight + titleNode.viewHeight;
            this.height = listNode.height;
        }

        private void itemRenderer(int index, GObject obj)
        {
            CollectIemNode item = obj as CollectIemNode;
            // Indexes start at 0 and food ids start at 1. With historyFoodId 3, indexes 0 to 2
            // show foods 1 to 3, and index 3 onward is locked.
            if (index < _eventData.historyFoodId)
            {
                int foodId = index + 1;
                item.ReloadView(foodId, _eventData);
            }
            else
            {
                item.LockView();
            }
        }

        private void clickItemEvent(EventContext context)
        {
            CollectIemNode item = context.data as CollectIemNode;

            // Controller page 0 is the one LockView sets, so locked cells ignore clicks. Setting
            // hasClaim below makes a second click on the same cell return here.
            if (item.unlockStatus.selectedIndex == 0 || item.hasClaim)
            {
                return;
            }
            item.saNode.visible = false;
            item.aniGroup.visible = true;
            item.ani.Play();
            item.ClaimReward();
            item.hasClaim = true;
        }
    }
}
