/*
 * Scales the world art to the world size. Start applies any world data already cached in
 * GameDataContainer, and outside the tutorial it also registers for SM_WORLD_INFO packets, which
 * rescale the art later.
 */
using UnityEngine;
using Calleza.Packets;
using EatMe.Scripts.GameData;

public class WorldArtScaler : MonoBehaviour {

    private float scale;
    public bool IsTutorial;
    void Start ()
    {
        if (!IsTutorial)
        {
            BranoVex.Network.Server.INSTANCE.RegisterPacketListeners(this);
        }
        if (GameDataContainer.WorldData != null)
        {
            UpdateScale(GameDataContainer.WorldData);
        }
    }

    [BranoVex.Network.Packets.PacketListener]
    private void OnReceivedWorldData(SM_WORLD_INFO packet)
    {
        UpdateScale(packet.WorldData);
    }

    private void UpdateScale(WorldData worldData)
    {
        // For example, a world 1200 wide gives scale 2; z stays at 1.
        scale = 1f * worldData.WorldWidthAndHeight / 600;
        BranoVex.Util.Debug.Log("World scale : " + scale);
        transform.localScale = new Vector3(scale , scale, 1);
    }
}
