/*
 * Lays out a vertical column of RightButton children from a list of RightButtonUIData. initView
 * collects the five buttons in the layout by name and hides them. reloadView hides every button,
 * binds each data item to a button, and updateView stacks them from top to bottom. A button is
 * reused when its bound data has the same id; otherwise a free button is taken, and a new one is
 * created and added only when none is free. Without initView, each item gets a newly created
 * button.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using GameLib.NotificationCenter;

namespace EducationUI
{
    public class RightBtnNodes : GComponent
    {
        /// <summary>
        /// The list given to the last reloadView; updateView walks it to place the buttons.
        /// </summary>
        private List<RightButtonUIData> _rightButtonUIDatas = null;

        public RightButton rightBtnNode1;
        public RightButton rightBtnNode2;
        public RightButton rightBtnNode3;
        public RightButton rightBtnNode4;
        public RightButton rightBtnNode5;
        public const string URL = "ui://i5c3g3lsnpymtadix1";

        /// <summary>
        /// Pool of buttons, holding the five from the layout plus any created later by
        /// getInitDataRightButton.
        /// </summary>
        private List<RightButton> _rightButtons = new List<RightButton>();
        
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            awake();
        }

        public override void Dispose()
        {
            onGObjectDestroy();

            base.Dispose();
        }

        private void awake()
        {
            
        }

        public void initView()
        {
            // Clearing first means a second initView call does not add the same buttons twice.
            _rightButtons.Clear();
            for (int i = 1; i <= 5; ++i)
            {
                // Buttons are found by the names rightBtnNode1 to rightBtnNode5; a missing child
                // or one of another type gives null here.
                var rightBtnNode = GetChild(string.Format("rightBtnNode{0}", i)) as RightButton;
                rightBtnNode.visible = false;
                _rightButtons.Add(rightBtnNode);
            }
        }

        public void reloadView(List<RightButtonUIData> datas)
        {
            _rightButtonUIDatas = datas;
            foreach (var rightButton in _rightButtons)
            {
                rightButton.visible = false;
            }

            foreach (var uidata in _rightButtonUIDatas)
            {
                // Matching by id keeps an item on the same button across reloads. reloadData still
                // runs again, which restarts its transitions.
                var rightButton = getRightButton(uidata.id);
                rightButton.reloadData(uidata);
                rightButton.visible = true;
            }
            updateView();
        }

        private RightButton getRightButton(int id)
        {
            // A button counts as free only while its uidata is null. Hiding a button in reloadView
            // does not clear its uidata.
            var result = _rightButtons.Find(obj => obj.uidata != null && obj.uidata.id == id);
            if (result == null)
            {
                result = getInitDataRightButton();
            }
            return result;
        }

        private RightButton getInitDataRightButton()
        {
            var result = _rightButtons.Find(obj => obj.uidata == null);
            if (result == null)
            {
                result = RightButton.CreateInstance();
                AddChild(result);
                _rightButtons.Add(result);
            }
            return result;
        }

        private void updateView()
        {
            var posY = 0f;
            var i = 0;
            foreach (var uidata in _rightButtonUIDatas)
            {
                var rightButton = getRightButton(uidata.id);
                // A button reached through the free path here still has null uidata, so it is
                // bound and shown before it is placed.
                if (rightButton.uidata == null)
                {
                    rightButton.reloadData(uidata);
                    rightButton.visible = true;       
                }
                // Draw order follows the position in the data list.
                rightButton.sortingOrder = i;
                rightButton.y = posY;
                rightButton.x = 29f;
                // initHeight is used instead of the live height, so the size changes during
                // transitions do not move the buttons. For example, with initHeight 100 the
                // buttons sit at y 0, 138 and 276.
                posY += rightButton.initHeight + 38f;
                ++i;
            }
        }

        /// <summary>
        /// Returns the first visible button bound to a gourmet item, or null.
        /// </summary>
        public RightButton GetRightButtonByGourmet()
        {
            foreach (var rightButton in _rightButtons)
            {
                if (rightButton != null && rightButton.visible && rightButton.uidata != null && rightButton.uidata.gourmetConfig != null)
                {
                    return rightButton;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Unlike the gourmet lookup, this one also returns hidden buttons.
        /// </summary>
        public RightButton getRightButtonById(int buttonId)
        {
            foreach (var rightButton in _rightButtons)
            {
                if (rightButton != null && rightButton.uidata != null && rightButton.uidata.id == buttonId)
                {
                    return rightButton;
                }
            }
            return null;
        }

        private void onGObjectDestroy()
        {

        }

        public static RightBtnNodes CreateInstance()
        {
            return (RightBtnNodes)UIPackage.CreateObject("EducationUI", "RightBtnNodes");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            rightBtnNode1 = (RightButton)GetChildAt(0);
            rightBtnNode2 = (RightButton)GetChildAt(1);
            rightBtnNode3 = (RightButton)GetChildAt(2);
            rightBtnNode4 = (RightButton)GetChildAt(3);
            rightBtnNode5 = (RightButton)GetChildAt(4);
        }
    }
}
