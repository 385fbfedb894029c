/*
 * Shows a non-negative integer with a fixed row of digit sprites, one Animation2D per place value,
 * where the frame index set on each is the digit. Awake builds the row once, and SetValue fills it
 * from the ones place upward and hides unused places.
 */
using UnityEngine;

public class NumberGUI : MonoBehaviour
{
    public int NumberOfDigits = 1;
    public Animation2D DigitPrefab;
    public float DigitsOffset = 20.0f;
    public bool ShowZero = true;

	private Animation2D[] _digitsArr;
	private Transform _transform;

	/************************************************/
	private void Awake()
    {
		_transform = transform;
        _digitsArr = new Animation2D[NumberOfDigits];
        for (int i=0; i<_digitsArr.Length; i++){
            _digitsArr[i] = Instantiate(DigitPrefab);
            _digitsArr[i].transform.parent = _transform;
			// Slot i is the 10^i place and sits i offsets to the left, so the ones digit is at the
			// origin.
			_digitsArr[i].transform.localPosition = new Vector3(-i*DigitsOffset, 0.0f, 0.0f);
			_digitsArr[i].Visibility = false;
        }
    }
	/************************************************/
	public void SetValue(int value)
    {		
		int digit, counter=0;
		// Takes digits from least significant upward: 305 gives 5, 0, 3 into slots 0, 1, 2. Zero
		// or negative values write no digit here.
		while (value > 0) {
			digit = value % 10;
            if (_digitsArr[counter].Visibility == false) {
                _digitsArr[counter].Visibility = true;
            }
            // Skips SetFrame when the slot already shows this digit.
            if (digit != _digitsArr[counter].CurrentFrameIndex) {
	    		_digitsArr[counter].SetFrame(0,digit);
            }
			value /= 10;counter++;
		}	
        // Value 0 would otherwise hide every slot, so with ShowZero one slot shows 0.
        if (ShowZero && counter == 0 ){
            _digitsArr[counter].Visibility = true;
            _digitsArr[counter].SetFrame(0, 0);
            counter = 1;
        }
        // Hides the higher slots left over from a longer earlier number.
        for (int i=counter; i<_digitsArr.Length; i++) {
            _digitsArr[i].Visibility = false;
        }
    }
	/************************************************/
	public void SetColor(Color color)
	{	
        foreach (Animation2D digit in _digitsArr){
            digit.SetColor(color);
        }
   	}
	/************************************************/
}
