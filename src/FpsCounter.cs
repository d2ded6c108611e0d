/*
 * Displays frames per second averaged over six frames: six frames summing 0.1 s give a mean of
 * 1/60 s, shown as 60, and then both totals reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsCounter : MonoBehaviour 
{
    private Text _fpsText;
    private float _fpsSum;
    private int _fpsCount;
    void Start () {
        _fpsText = GetComponent<Text>();
    }
	
	void Update () {
        _fpsSum += Time.deltaTime;
        _fpsCount++;
        if (_fpsCount > 5)
        {
            _fpsText.text = Mathf.Round(1 / (_fpsSum / _fpsCount)).ToString();
            _fpsCount = 0;
            _fpsSum = 0;
        }
	}
}
