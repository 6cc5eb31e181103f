/*
 * Writes and reads the player's Avatar as a flat binary record: a minor version number, then
 * scalar fields, arrays, the goals record, current goals, high scores, friend scores and finally
 * the global ShouldPromptAuthenticate flag. Deserialize must read exactly the same fields, in the
 * same order and with the same types, as Serialize writes, or every later field is misread. Fields
 * added later are read only when the stored minor version is high enough, as the version >= 2
 * check does. SavedProgress places this record after its own outer version number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class V1Serializer : ISaveSerializer
{
	public const int MINOR_VERSION = 2;
	
	/**
	 * Serialize data into a file
	 * @param fp OUT - the file pointer
	 * @param model IN - data model
	 */
	public void Serialize(BinaryWriter fp, Avatar model)
	{				
		fp.Write(MINOR_VERSION);		
		fp.Write(model.level);
		fp.Write(model.currentXP);
		fp.Write((int)model.unlocked_animal);
		fp.Write((int)model.zone);
		fp.Write((int)model.badge);
		fp.Write(model.highestScore);
		fp.Write(model.m_longest_combo);
		fp.Write(model.m_sound_enabled);
		fp.Write(model.m_music_enabled);
		fp.Write(model.m_num_bonus_dots);
		fp.Write(model.totalLevelsPlayed);
		fp.Write(model.m_bonusgame_counter);
		fp.Write(model.totalGoalsCompleted);
		// Array fields are written whole; on read, the model's existing arrays are passed to
		// ReadBoolArray and ReadInt32Array rather than new arrays being assigned.
		fp.Write(model.tutorials);
		fp.Write(model.animalsFed);
		fp.Write(model.powerupsUsed);
		fp.Write(model.badgesUsed);
		fp.Write(model.zonesPlayed);
		fp.Write(model.m_zone_piece_count);
		fp.Write(model.m_animal_piece_count);
		fp.Write(model.m_badge_piece_count);
		fp.Write(model.m_is_powerup_unlocked);
		fp.Write(model.m_playtime);
		// Each goal record is its GoalID as an int followed by the four floats x, y, z and w.
		fp.Write(model.goalsRecord.Count);
		foreach(KeyValuePair<GoalID, Vector4> pair in model.goalsRecord) {
			fp.Write((int) pair.Key);
			fp.Write(pair.Value.x);
			fp.Write(pair.Value.y);
			fp.Write(pair.Value.z);
			fp.Write(pair.Value.w);
		}
		fp.Write(model.goalsCurrent.Length);
		foreach(Goal goal in model.goalsCurrent) {
			fp.Write((int) goal.id);
		}
		// Counts non-null slots, then writes that many starting at index 0, so the non-null scores
		// are expected to sit at the front of the array.
		int hsCount = 0;
		for (int i = 0; i < model.highScores.Length; i++) {
			if (model.highScores[i] != null) { hsCount++; }
		}
		fp.Write(hsCount);
		for (int i = 0; i < hsCount; i++) {
			model.highScores[i].SerializeToBinary(fp);
		}
		int friendHsCount = 0;
		for (int i = 0; i < model.friendScores.Length; i++) {
			if (model.friendScores[i] != null) { friendHsCount++; }
		}
		fp.Write(friendHsCount);
		for (int i = 0; i < friendHsCount; i++) {
			model.friendScores[i].SerializeToBinary(fp);
		}
		// A static flag, not an Avatar field, is written last; it is read back only for minor
		// version 2 or later.
		fp.Write(DorleRel.WelsaVo.ShouldPromptAuthenticate);
	}
	
	
	/**
	 * Read data from a file
	 * @param fp INOUT - the file pointer
	 * @param model OUT - data model 
	 */	
	public void Deserialize(BinaryReader fp, Avatar model)
	{				
		// Init runs first, so any field this method does not read keeps the value Init gives it.
		model.Init();
		
		int version = fp.ReadInt32();
		if(version >= 1) {
			model.level = fp.ReadInt32();
			model.currentXP = fp.ReadInt32();
			// oldXP is set to currentXP so the two start equal after loading.
			model.oldXP = model.currentXP;
			model.unlocked_animal = (AnimalType) fp.ReadInt32();
			model.zone = (ZoneType) fp.ReadInt32();
			model.badge = (BadgeType) fp.ReadInt32();
			model.highestScore = fp.ReadInt32();
			model.m_longest_combo = fp.ReadInt32();
			model.m_sound_enabled = fp.ReadBoolean();
			model.m_music_enabled = fp.ReadBoolean();
			model.m_num_bonus_dots = fp.ReadInt32();
			model.totalLevelsPlayed = fp.ReadInt32();
			model.m_bonusgame_counter = fp.ReadInt32();
			model.totalGoalsCompleted = fp.ReadInt32();
			fp.ReadBoolArray(model.tutorials);
			fp.ReadInt32Array(model.animalsFed);
			fp.ReadInt32Array(model.powerupsUsed);
			fp.ReadInt32Array(model.badgesUsed);
			fp.ReadInt32Array(model.zonesPlayed);
			fp.ReadInt32Array(model.m_zone_piece_count);
			fp.ReadInt32Array(model.m_animal_piece_count);
			fp.ReadInt32Array(model.m_badge_piece_count);
			fp.ReadBoolArray(model.m_is_powerup_unlocked);		
			model.m_playtime = fp.ReadSingle();
			
			int num_goals = fp.ReadInt32();
			for(int g = 0; g < num_goals; g++)
			{
				GoalID id = (GoalID) fp.ReadInt32();
				Vector4 v4;
				v4.x = fp.ReadSingle();
				v4.y = fp.ReadSingle();
				v4.z = fp.ReadSingle();
				v4.w = fp.ReadSingle();
				// Indexer assignment means a repeated GoalID overwrites the earlier entry instead
				// of throwing.
				model.goalsRecord[id] = v4;
			}
			
			int num_goals_completed = fp.ReadInt32();
			for(int i = 0; i < num_goals_completed; i++)
			{
				GoalID id = (GoalID) fp.ReadInt32();
				// Entries go into the existing goalsCurrent array by position, so it must be at
				// least as long as the saved count.
				model.goalsCurrent[i] = GoalModel.GetGoalFromID(id);
			}
						
			int numHs = fp.ReadInt32();
			
			for (int i = 0; i < numHs; i++) {
				model.highScores[i] = new HighScoreModel();
				model.highScores[i].DeserializeFromBinary(fp);
			}
			
			int numHsF = fp.ReadInt32();
			for (int i = 0; i < numHsF; i++) {
				model.friendScores[i] = new HighScoreModel();
				model.friendScores[i].DeserializeFromBinary(fp);
			}
		}
		
		// Data with minor version 1 leaves ShouldPromptAuthenticate at its current in-memory
		// value.
		if(version >= 2) {
			DorleRel.WelsaVo.ShouldPromptAuthenticate = fp.ReadBoolean();
		}		
	}
}
