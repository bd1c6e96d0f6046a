/*
 * Plain pair of public key and value strings with no behaviour.
 */
using UnityEngine;

public class StringKeyData {

    public string key;
    public string value;

}
