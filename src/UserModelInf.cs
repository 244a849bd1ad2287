/*
 * User model contract that adds a dictionary form to JsonSerializer, a list of user model kinds,
 * and a lookup that finds a model by string id.
 */
using System.Collections.Generic;

public interface UserModel : JsonSerializer
{
	Dictionary<string, object> ToDict ();
}

public enum UserModelEnum
{
	NONE,
	UserActor,
	UserArea,
	UserCard,
	UserCardClass,
	UserCardElement,
	UserConversation,
	UserEnemy,
	UserGacha,
	UserGachaType,
	UserGlobal,
	UserGlobalData,
	UserPlaylist,
	UserRank,
	UserRankSkill,
	UserResourceExt,
	UserSkill,
	UserState,
	UserTeamEnemy
}

public interface IUserCRUD
{
	UserModel FindUserModelById (string id);
}
