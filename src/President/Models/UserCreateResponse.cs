/*
 * A SingleLoginModel with one extra string, read from the uh key.
 */
using UnityEngine;

namespace President.Models
{
    public class UserCreateResponse : SingleLoginModel {
        [SerializableField("uh")] public string key;
    }
}
