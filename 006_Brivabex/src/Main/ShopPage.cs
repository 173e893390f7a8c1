/*
 * Declares an empty page component that adds nothing beyond what CmBehaviour provides.
 */
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Utils;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class ShopPage : CmBehaviour
    {
    }
}
