/*
 * On a button click, writes the selected indices of both dropdowns into the text.
 */
using UnityEngine;
using TMPro;


namespace TMPro.Examples
{

    public class DropdownSample : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI text;

        [SerializeField]
        private TMP_Dropdown dropdownWithoutPlaceholder;

        [SerializeField]
        private TMP_Dropdown dropdownWithPlaceholder;

        public void OnButtonClick()
        {
            // Only the placeholder dropdown is checked; a value of -1 or lower shows the error
            // text instead.
            text.text = dropdownWithPlaceholder.value > -1 ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value : "Error: Please make a selection";
        }

    }

}
