/*
 * Swings the object back and forth about its local up axis by sin(time)·20 degrees, a ±20° sweep
 * repeating about every 6.3 seconds, replacing any other local rotation.
 */
using UnityEngine;

namespace Zalvevex
{
    public class RotateSkinOverTime : MonoBehaviour
    {
        float _rotationSpeed = 1f;
        float _rotationAmount = 20f;
		Vector3 _rotationVector = new Vector3();
        
        // Update is called once per frame
        void Update()
        {
			this._rotationVector = Vector3.up * Mathf.Sin(Time.time * _rotationSpeed) * _rotationAmount;
			this.gameObject.transform.localRotation = Quaternion.Euler(_rotationVector);
        }
    }
}
