using TMPro;
using UnityEngine;

public class DropdownSample : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;
    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField]
    private TMP_Dropdown dropdownWithPlaceholder;

    /// <summary>
    /// Display the selected value by using two dropdowns, one with a placeholder and one without.
    ///
    /// Placeholder in this sample is the header, so that that selection gets skipped in the returned value.
    ///
    /// Placeholder by default has a value of -1. If you don't make a selection the placeholder value is returned.
    /// </summary>
    public void OnButtonClick() 
    {
        // The placeholder dropdown reports -1 until a real option is picked, so any value above -1
        // counts as a selection.
        string clickResult = dropdownWithPlaceholder.value > -1
            ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value
            : "Error: Please make a selection";
        text.text = clickResult;
    }
}
