/*
 * Defines the packet numbers for a lobby server and a game server, plus an event-type enum and a
 * game-type enum. The two packet enums start at separate bases, 3000 and 5000, so their values
 * cannot overlap while the lobby list stays under 2000 entries. Messages are numbered by position,
 * and most client-to-server (CS) entries are followed directly by their server-to-client (SC)
 * answer. Both ends must be built from the same order, or the same number will name different
 * messages.
 */
using System;
using UnityEngine;
using Shared;

namespace YMPacket
{
    #region Lobby Server Packet Enum
    public enum YMLSPacketType
    {
        /// <summary>
        /// Counting from 3000 gives YMLSPT_CS_LOGIN_REQ 3001 and YMLSPT_SC_LOGIN_ACK 3002, up to
        /// YMLSPT_MAX at 3015. Inserting a pair mid-list shifts every later number.
        /// </summary>
        YMLSPT_NONE = 3000,

        //로그인 요청 / 응답
        YMLSPT_CS_LOGIN_REQ,
        YMLSPT_SC_LOGIN_ACK,

        //계정 생성 요청 / 응답
        YMLSPT_CS_CREATE_ACCOUNT_REQ,
        YMLSPT_SC_CREATE_ACCOUNT_ACK,

        YMLSPT_CS_SERVER_LIST_REQ,
        YMLSPT_SC_SERVER_LIST_ACK,

        YMLSPT_CS_SELECT_SERVER_REQ,
        YMLSPT_SC_SELECT_SERVER_ACK,

        //탈퇴 취소
        YMLSPT_CS_CANCEL_DELETE_ACCOUNT_REQ,
        YMLSPT_SC_CANCEL_DELETE_ACCOUNT_ACK,

        //카카오 요청 / 응답
        YMLSPT_CS_KAKAO_LOGIN_REQ,
        YMLSPT_SC_KAKAO_LOGIN_ACK,

        YMLSPT_CS_KAKAO_CREATE_ACCOUNT_REQ,
        YMLSPT_SC_KAKAO_CREATE_ACCOUNT_ACK,

        YMLSPT_MAX,
    }

    #endregion

    #region GameServer Packet 관련 Enum   

    public enum YMEventType
    {
        YMET_NORMAL,
        YMET_DAILY,
        YMET_DAILY_TIME,
    }

    public enum YMGSPacketType
    {
        /// <summary>
        /// From 5000 the list runs to YMGSPT_MAX at 5036; YMGSPT_CS_LOGIN is 5001.
        /// </summary>
        YMGSPT_NONE = 5000,

        YMGSPT_CS_LOGIN,                        //로그인 요청
        YMGSPT_SC_LOGIN_RESULT,

        YMGSPT_CS_POS,
        YMGSPT_SC_POS_RESULT,

        YMGSPT_CS_BOOSTER,                          //부스트 이동 
        YMGSPT_SC_BOOSTER_RESULT,
        
        YMGSPT_CS_FALLING,                          //타일 파괴 결과
        YMGSPT_SC_FALLING_RESULT,

        YMGSPT_CS_ATTACK,
        YMGSPT_SC_ATTACK_RESULT,

        /// <summary>
        /// Entries 5011 to 5013 are CS messages with no SC partner, and several later SC messages
        /// stand alone, so a reply number cannot be derived by adding one.
        /// </summary>
        YMGSPT_CS_ATTACK_REMOVE_TILE_GROUP,         //타일 지운 그룹 
        YMGSPT_CS_FALLING_GROUPS,                   //낙하하기 전 그룹

        YMGSPT_CS_JOIN_REMOVE_TILE_GROUP,

        YMGSPT_CS_USE_EFFECT_ITEM_REQ,
        YMGSPT_SC_USE_EFFECT_ITEM_ACK,

        YMGSPT_SC_GAME_RESULT,
        
        YMGSPT_SC_REMOVE_GAME_ROOM,
        YMGSPT_CS_EXIT_GAME,
        YMGSPT_SC_EXIT_GAME_USER_DISCONNECT,

        YMGSPT_CS_SELL_ALL_RESULT_ITEMS_REQ,        //전체 팔기
        YMGSPT_SC_SELL_ALL_RESULT_ITEMS_ACK,         

        YMGSPT_SC_TEST_USER_INFO,   //테스트용

        YMGSPT_CS_LOADING_COMPLETION,
        YMGSPT_SC_START_GAME,

        YMGSPT_SC_UPDATE_USER_INFO,
        YMGSPT_SC_FIRST_GAME_CLEAR,

        YMGSPT_CS_TILE_BLOCK_PLAYER_ATTACKED,
        YMGSPT_CS_PLAYER_DIE,
        YMGSPT_SC_RECEIVE_ITEM, //획득:팔기

        YMGSPT_SC_RECEIVE_MULTI_ITEM,

        YMGSPT_CS_USE_BOOSTER,              //on/off : 미정
        YMGSPT_CS_START_FEVER, //on/off : 미정

        YMGSPT_SC_USER_DIE,
        YMGSPT_CS_GAME_END,
        YMGSPT_SC_FORCE_GAME_END,

        YMGSPT_MAX
    }

    public enum YMGameType
    {
        YMGT_DEFAULT,
        YMGT_INFINITY,
    }

    #endregion
}
