/*
 * Carries gameplay and camera settings: eight camera and scale floats, two time limits in seconds,
 * eight split camera multipliers, a split cooldown in milliseconds, a turn speed, a max position
 * offset and a max split count. ReadPacketData and WritePacketData walk the same twenty-two fields
 * in one fixed order, with no tags or counts. The reader finds each value only by its position, so
 * a new field must go into both methods at the same place, before the base data.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SettingsData : TSPacket
	{
		/// <summary>
		/// The first eight fields, from here through ScaleConstant4, are all floats and are sent
		/// back to back.
		/// </summary>
		public float DefaultCamSize;
		
		public float CamConstant1;
		
		public float CamConstant2;
		
		public float CamConstant3;
		
		public float ScaleConstant1;
		
		public float ScaleConstant2;
		
		public float ScaleConstant3;
		
		public float ScaleConstant4;
		
		/// <summary>
		/// The two time limits are ints counted in seconds, unlike the split cooldown, which is in
		/// milliseconds.
		/// </summary>
		public int GameOverTimeSeconds;
		
		public int GodModeTimeSeconds;
		
		/// <summary>
		/// The eight split camera multipliers are read and written in numeric order, from 1 to 8.
		/// </summary>
		public float SplistCamMult1;
		
		public float SplistCamMult2;
		
		public float SplistCamMult3;
		
		public float SplistCamMult4;
		
		public float SplistCamMult5;
		
		public float SplistCamMult6;
		
		public float SplistCamMult7;
		
		public float SplistCamMult8;
		
		public int SplitCooldownInMs;
		
		public float FishTurnSpeed;
		
		public int ClientMaxPositionOffsetMagnitude;
		// Tell the client the max split count playable on this sever
		public int maxSplicCount;
	
		public SettingsData ()
		{
		}

		/// <summary>
		/// Floats and ints alternate in places. A float read where an int was written would take
		/// the wrong meaning from the same bytes, so the types must match as well as the order.
		/// </summary>
		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			DefaultCamSize = protocol.ReadFloat(buffer);
			CamConstant1 = protocol.ReadFloat(buffer);
			CamConstant2 = protocol.ReadFloat(buffer);
			CamConstant3 = protocol.ReadFloat(buffer);
			ScaleConstant1 = protocol.ReadFloat(buffer);
			ScaleConstant2 = protocol.ReadFloat(buffer);
			ScaleConstant3 = protocol.ReadFloat(buffer);
			ScaleConstant4 = protocol.ReadFloat(buffer);
			GameOverTimeSeconds = protocol.ReadInt(buffer);
			GodModeTimeSeconds = protocol.ReadInt(buffer);
			SplistCamMult1 = protocol.ReadFloat(buffer);
			SplistCamMult2 = protocol.ReadFloat(buffer);
			SplistCamMult3 = protocol.ReadFloat(buffer);
			SplistCamMult4 = protocol.ReadFloat(buffer);
			SplistCamMult5 = protocol.ReadFloat(buffer);
			SplistCamMult6 = protocol.ReadFloat(buffer);
			SplistCamMult7 = protocol.ReadFloat(buffer);
			SplistCamMult8 = protocol.ReadFloat(buffer);
			SplitCooldownInMs = protocol.ReadInt(buffer);
			FishTurnSpeed = protocol.ReadFloat(buffer);
			ClientMaxPositionOffsetMagnitude = protocol.ReadInt(buffer);
			
			// maxSplicCount is the last field, read just before the base data.
			maxSplicCount = protocol.ReadInt(buffer);
			
			base.ReadPacketData (protocol, buffer, pf);
		}
		
		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteFloat(buffer,DefaultCamSize);
			protocol.WriteFloat(buffer,CamConstant1);
			protocol.WriteFloat(buffer,CamConstant2);
			protocol.WriteFloat(buffer,CamConstant3);
			protocol.WriteFloat(buffer,ScaleConstant1);
			protocol.WriteFloat(buffer,ScaleConstant2);
			protocol.WriteFloat(buffer,ScaleConstant3);
			protocol.WriteFloat(buffer,ScaleConstant4);
			protocol.WriteInt(buffer,GameOverTimeSeconds);
			protocol.WriteInt(buffer,GodModeTimeSeconds);
			protocol.WriteFloat(buffer,SplistCamMult1);
			protocol.WriteFloat(buffer,SplistCamMult2);
			protocol.WriteFloat(buffer,SplistCamMult3);
			protocol.WriteFloat(buffer,SplistCamMult4);
			protocol.WriteFloat(buffer,SplistCamMult5);
			protocol.WriteFloat(buffer,SplistCamMult6);
			protocol.WriteFloat(buffer,SplistCamMult7);
			protocol.WriteFloat(buffer,SplistCamMult8);
			protocol.WriteInt(buffer,SplitCooldownInMs);
			protocol.WriteFloat(buffer,FishTurnSpeed);
			protocol.WriteInt(buffer,ClientMaxPositionOffsetMagnitude);
			protocol.WriteInt(buffer,maxSplicCount);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
