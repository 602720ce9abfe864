/*
 * Turns Unity's legacy Input keys and named axes into one integer key-ID space, and answers
 * pressed, held, released and magnitude queries for it. IDs below 1000 are Unity KeyCode values
 * passed straight to Input. IDs from 1000 up name one signed half of a mouse-wheel or joystick
 * axis, or a trigger axis, and are served from static fields. UpdateAxis must run once per frame
 * before any query: it first splits the readings it stored on the last call into the half fields,
 * then stores fresh readings, so each edge test compares the previous frame with the current one.
 * Menu navigation, cursor and camera helpers build on these queries, using bindings and speeds
 * read from Config, and the four select methods keep their own auto-repeat timers.
 */
using UnityEngine;

public static class GameInput
{
	/// <summary>
	/// Serves two roles: the delay in seconds before a held select direction starts repeating, and
	/// the deflection threshold given to GetKeyDown for the pause, submit and cancel bindings.
	/// </summary>
	private const float g_fHoldTime = 0.5f;
	/// <summary>
	/// Per-direction repeat accumulators: each grows by the frame time while its direction is held,
	/// is cut back by 0.1 on each repeat and is zeroed on release.
	/// </summary>
	private static float g_fHoldUpTime = 0f;
	private static float g_fHoldDownTime = 0f;
	private static float g_fHoldLeftTime = 0f;
	private static float g_fHoldRighttTime = 0f;

	public static bool bInputKeyboard = true;
	/// <summary>
	/// Deflection threshold for the select directions; an axis must pass 0.5 in the bound direction
	/// before it counts as pressed or held.
	/// </summary>
	private static float g_fKeySensitivity = 0.5f;
	/// <summary>
	/// Raw readings stored by the latest UpdateAxis call; the press and release tests treat these
	/// as the current frame.
	/// </summary>
	private static float g_fMouseWheel;
	private static float g_fAxisX;
	private static float g_fAxisY;
	private static float g_fAxis3;
	private static float g_fAxis4;
	private static float g_fAxis5;
	private static float g_fAxis6;
	private static float g_fAxis7;
	private static float g_fAxis8;
	private static float g_fAxis9;
	private static float g_fAxis10;
	private static float g_fAxis11;
	private static float g_fAxis12;
	private static float g_fAxis4PS4;
	private static float g_fAxis5PS4;

	/// <summary>
	/// The previous call's readings split by sign. For each axis, the field ending in 1 keeps the
	/// value if it is negative and 0 otherwise, and the field ending in 2 keeps it if it is
	/// positive. The numeric suffix equals the ID that reads the field, e.g. -0.6 on AxisX gives
	/// g_f2011 = -0.6 and g_f2012 = 0.
	/// </summary>
	private static float g_f1001;
	private static float g_f1002;
	private static float g_f2011;
	private static float g_f2012;
	private static float g_f2021;
	private static float g_f2022;
	private static float g_f2031;
	private static float g_f2032;
	private static float g_f2041;
	private static float g_f2042;
	private static float g_f2051;
	private static float g_f2052;
	private static float g_f2061;
	private static float g_f2062;
	private static float g_f2071;
	private static float g_f2072;
	private static float g_f2081;
	private static float g_f2082;
	private static float g_f2091;
	private static float g_f2092;
	private static float g_f2101;
	private static float g_f2102;
	private static float g_f2111;
	private static float g_f2112;
	private static float g_f2121;
	private static float g_f2122;
	/// <summary>
	/// Trigger readings are copied without splitting because they rest at -1, not 0.
	/// </summary>
	private static float g_f3041;
	private static float g_f3051;

	/// <summary>
	/// IDs below 330 and the wheel IDs 1000 to 1002 count as keyboard or mouse; negative IDs, such
	/// as the -1 the ID scanners return when nothing is found, also land here.
	/// </summary>
	public static bool CheckIsKeyboardMouseKey(int KeyID) {
		if( KeyID < 330 || (KeyID >= 1000 && KeyID <= 1002) ){
			return true;
		}
		return false;
	}
	/// <summary>
	/// Complement of the check above for IDs from 330 up: joystick buttons and every axis ID
	/// outside 1000 to 1002, such as 2011 or 3041, count, while negative IDs do not.
	/// </summary>
	public static bool CheckIsJoystickKey(int KeyID) {
		if( KeyID >= 1000 && KeyID <= 1002 ){
			return false;
		}
		if( KeyID >= 330 ){
			return true;
		}
		return false;
	}
	public static bool GetOptionKeyDown(bool bAvoidFrame=false) {
		// Escape always pauses; the joystick binding uses g_fHoldTime as its threshold, so an axis
		// bound here must pass 0.5 on the press frame.
		return Input.GetKeyDown(KeyCode.Escape) || GetKeyDown(Config.GetJoystickPause(), g_fHoldTime);
	}
	public static float GetCursorX() {
		// GetAxis returns magnitudes, so direction comes from which binding is read: left is
		// subtracted and right added, each after Common.Exceed with 0.08. The sum with the mouse
		// axis is then scaled by the single cursor speed.
		return (Input.GetAxis("MouseCursorX") + (-Common.Exceed(0.08f, GetAxis(Config.GetJoystickCursorLeft())) + Common.Exceed(0.08f, GetAxis(Config.GetJoystickCursorRight())))) * Config.GetGameCursorSpeed();
	}
	public static float GetCursorY() {
		// Expands to MouseCursorY plus up minus down, so an up binding raises Y the same way a
		// positive mouse move does.
		return (Input.GetAxis("MouseCursorY") - (-Common.Exceed(0.08f, GetAxis(Config.GetJoystickCursorUp())) + Common.Exceed(0.08f, GetAxis(Config.GetJoystickCursorDown())))) * Config.GetGameCursorSpeed();
	}
	public static float GetCameraX() {
		// Unlike the cursor, mouse and joystick get separate speeds: mouse input times the mouse
		// speed, plus (right minus left) times the controller speed. The whole sum is then
		// multiplied by the horizontal reverse setting.
		return ((Input.GetAxis("MouseCameraX") * Config.GetCameraMouseSpeed() + (-Common.Exceed(0.08f, GetAxis(Config.GetJoystickCameraLeft())) + Common.Exceed(0.08f, GetAxis(Config.GetJoystickCameraRight()))) * Config.GetCameraControllerSpeed())) * Config.GetCameraHorizontalReverse();
	}
	public static float GetCameraY() {
		// Same shape as GetCameraX, with up minus down for the joystick term and the vertical
		// reverse multiplier.
		return ((Input.GetAxis("MouseCameraY") * Config.GetCameraMouseSpeed() + (Common.Exceed(0.08f, GetAxis(Config.GetJoystickCameraUp())) - Common.Exceed(0.08f, GetAxis(Config.GetJoystickCameraDown()))) * Config.GetCameraControllerSpeed())) * Config.GetCameraVerticalReverse();
	}
	public static bool GetSubmitKeyDown() {
		// Any of these submits: the joystick submit binding at threshold 0.5, a left mouse click
		// anywhere, Return or keypad Enter.
		return GetKeyDown(Config.GetJoystickSubmit(), g_fHoldTime) || Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
	}
	public static bool GetCancelKeyDown() {
		// Joystick cancel binding at threshold 0.5, or Backspace.
		return GetKeyDown(Config.GetJoystickCancel(), g_fHoldTime) || Input.GetKeyDown(KeyCode.Backspace);
	}
	public static bool GetNextPageKeyDown() {
		// Controller types 0 and 1 both read button 5, so any other Config.iGameControllerType
		// value never pages.
		return (Config.iGameControllerType == 0 && Input.GetKeyDown(KeyCode.JoystickButton5)) ||
				(Config.iGameControllerType == 1 && Input.GetKeyDown(KeyCode.JoystickButton5));
	}
	public static bool GetPreviousPageKeyDown() {
		// Mirror of the next-page check, using button 4.
		return (Config.iGameControllerType == 0 && Input.GetKeyDown(KeyCode.JoystickButton4)) ||
				(Config.iGameControllerType == 1 && Input.GetKeyDown(KeyCode.JoystickButton4));
	}

	/// <summary>
	/// Reports true on the press frame, then auto-repeats while held. The timer grows by fDeltaTime
	/// and fires when it reaches 0.5 s, then drops by 0.1, so the next fire comes 0.1 s later. At a
	/// steady 0.02 s frame it fires at the press, after about 25 held frames, then every 5 frames.
	/// Each call advances the timer, so call once per frame.
	/// </summary>
	public static bool GetOptionSelectUp(float fDeltaTime) {
		// Axis ID 2021 is the negative half of AxisY, so here pushing AxisY below -0.5 means up.
		bool bKeyDown = GetKeyDown(Config.GetJoystickOptionUp(), g_fKeySensitivity) || Input.GetButtonDown("KeyboardSelectUp") || GetKeyDown(2021, g_fKeySensitivity);
		bool bKeyHold = false;
		if( GetKey(Config.GetJoystickOptionUp(), g_fKeySensitivity) || Input.GetButton("KeyboardSelectUp") || GetKey(2021, g_fKeySensitivity) ){
			g_fHoldUpTime += fDeltaTime;
			if( g_fHoldUpTime >= g_fHoldTime ){
				bKeyHold = true;
				g_fHoldUpTime -= 0.1f;
			}
		}
		else{
			// Any frame with nothing held resets the delay, so a new hold waits the full 0.5 s
			// again.
			g_fHoldUpTime = 0f;
		}
		return bKeyDown || bKeyHold;
	}
	public static bool GetOptionSelectDown(float fDeltaTime) {
		// Uses 2022, AxisY's positive half, as the opposite of the up method; otherwise identical.
		bool bKeyDown = GetKeyDown(Config.GetJoystickOptionDown(), g_fKeySensitivity) || Input.GetButtonDown("KeyboardSelectDown") || GetKeyDown(2022, g_fKeySensitivity);
		bool bKeyHold = false;
		if( GetKey(Config.GetJoystickOptionDown(), g_fKeySensitivity) || Input.GetButton("KeyboardSelectDown") || GetKey(2022, g_fKeySensitivity) ){
			g_fHoldDownTime += fDeltaTime;
			if( g_fHoldDownTime >= g_fHoldTime ){
				bKeyHold = true;
				g_fHoldDownTime -= 0.1f;
			}
		}
		else{
			g_fHoldDownTime = 0f;
		}
		return bKeyDown || bKeyHold;
	}
	public static bool GetOptionSelectLeft(float fDeltaTime) {
		// Left and right use the AxisX halves 2011 and 2012; the timing matches the up method.
		bool bKeyDown = GetKeyDown(Config.GetJoystickOptionLeft(), g_fKeySensitivity) || Input.GetButtonDown("KeyboardSelectLeft") || GetKeyDown(2011, g_fKeySensitivity);
		bool bKeyHold = false;
		if( GetKey(Config.GetJoystickOptionLeft(), g_fKeySensitivity) || Input.GetButton("KeyboardSelectLeft") || GetKey(2011, g_fKeySensitivity) ){
			g_fHoldLeftTime += fDeltaTime;
			if( g_fHoldLeftTime >= g_fHoldTime ){
				bKeyHold = true;
				g_fHoldLeftTime -= 0.1f;
			}
		}
		else{
			g_fHoldLeftTime = 0f;
		}
		return bKeyDown || bKeyHold;
	}
	public static bool GetOptionSelectRight(float fDeltaTime) {
		bool bKeyDown = GetKeyDown(Config.GetJoystickOptionRight(), g_fKeySensitivity) || Input.GetButtonDown("KeyboardSelectRight") || GetKeyDown(2012, g_fKeySensitivity);
		bool bKeyHold = false;
		if( GetKey(Config.GetJoystickOptionRight(), g_fKeySensitivity) || Input.GetButton("KeyboardSelectRight") || GetKey(2012, g_fKeySensitivity) ){
			g_fHoldRighttTime += fDeltaTime;
			if( g_fHoldRighttTime >= g_fHoldTime ){
				bKeyHold = true;
				g_fHoldRighttTime -= 0.1f;
			}
		}
		else{
			g_fHoldRighttTime = 0f;
		}
		return bKeyDown || bKeyHold;
	}

	/// <summary>
	/// IDs from 1000 up go to the edge test on the stored axis halves; anything lower is cast to
	/// KeyCode, and fSensitivity is ignored for it.
	/// </summary>
	public static bool GetKeyDown(int KeyID, float fSensitivity=0f) {
		if( KeyID >= 1000 ){
			if( GetAxisKeyDown(KeyID, fSensitivity) ){
				return true;
			}
			return false;
		}
		return Input.GetKeyDown((KeyCode)KeyID);
	}

	/// <summary>
	/// Axis releases take no threshold; see GetAxisKeyUp.
	/// </summary>
	public static bool GetKeyUp(int KeyID) {
		if( KeyID >= 1000 ){
			if( GetAxisKeyUp(KeyID) ){
				return true;
			}
			return false;
		}
		return Input.GetKeyUp((KeyCode)KeyID);
	}

	/// <summary>
	/// Held test routed the same way. For axis IDs it reads only the previous frame's half, so on
	/// the frame GetKeyDown first reports an axis at the same threshold, GetKey for that axis is
	/// still false.
	/// </summary>
	public static bool GetKey(int KeyID, float fSensitivity=0f) {
		if( KeyID >= 1000 ){
			if( GetAxisKey(KeyID, fSensitivity) ){
				return true;
			}
			return false;
		}
		return Input.GetKey((KeyCode)KeyID);
	}

	public static void UpdateAxis()
	{
		// Split the reading stored on the last call before it is overwritten below. If these two
		// phases were swapped, each half would equal the current reading and GetAxisKeyDown could
		// never see a change.
		if( g_fMouseWheel < 0f ){
			g_f1001 = g_fMouseWheel;
			g_f1002 = 0f;
		}
		else if( g_fMouseWheel > 0f ){
			g_f1001 = 0f;
			g_f1002 = g_fMouseWheel;
		}
		else{
			g_f1001 = 0f;
			g_f1002 = 0f;
		}
		if( g_fAxisX < 0f ){
			g_f2011 = g_fAxisX;
			g_f2012 = 0f;
		}
		else if( g_fAxisX > 0f ){
			g_f2011 = 0f;
			g_f2012 = g_fAxisX;
		}
		else{
			g_f2011 = 0f;
			g_f2012 = 0f;
		}
		if( g_fAxisY < 0f ){
			g_f2021 = g_fAxisY;
			g_f2022 = 0f;
		}
		else if( g_fAxisY > 0f ){
			g_f2021 = 0f;
			g_f2022 = g_fAxisY;
		}
		else{
			g_f2021 = 0f;
			g_f2022 = 0f;
		}
		if( g_fAxis3 < 0f ){
			g_f2031 = g_fAxis3;
			g_f2032 = 0f;
		}
		else if( g_fAxis3 > 0f ){
			g_f2031 = 0f;
			g_f2032 = g_fAxis3;
		}
		else{
			g_f2031 = 0f;
			g_f2032 = 0f;
		}
		if( g_fAxis4 < 0f ){
			g_f2041 = g_fAxis4;
			g_f2042 = 0f;
		}
		else if( g_fAxis4 > 0f ){
			g_f2041 = 0f;
			g_f2042 = g_fAxis4;
		}
		else{
			g_f2041 = 0f;
			g_f2042 = 0f;
		}
		if( g_fAxis5 < 0f ){
			g_f2051 = g_fAxis5;
			g_f2052 = 0f;
		}
		else if( g_fAxis5 > 0f ){
			g_f2051 = 0f;
			g_f2052 = g_fAxis5;
		}
		else{
			g_f2051 = 0f;
			g_f2052 = 0f;
		}
		if( g_fAxis6 < 0f ){
			g_f2061 = g_fAxis6;
			g_f2062 = 0f;
		}
		else if( g_fAxis6 > 0f ){
			g_f2061 = 0f;
			g_f2062 = g_fAxis6;
		}
		else{
			g_f2061 = 0f;
			g_f2062 = 0f;
		}
		if( g_fAxis7 < 0f ){
			g_f2071 = g_fAxis7;
			g_f2072 = 0f;
		}
		else if( g_fAxis7 > 0f ){
			g_f2071 = 0f;
			g_f2072 = g_fAxis7;
		}
		else{
			g_f2071 = 0f;
			g_f2072 = 0f;
		}
		if( g_fAxis8 < 0f ){
			g_f2081 = g_fAxis8;
			g_f2082 = 0f;
		}
		else if( g_fAxis8 > 0f ){
			g_f2081 = 0f;
			g_f2082 = g_fAxis8;
		}
		else{
			g_f2081 = 0f;
			g_f2082 = 0f;
		}
		if( g_fAxis9 < 0f ){
			g_f2091 = g_fAxis9;
			g_f2092 = 0f;
		}
		else if( g_fAxis9 > 0f ){
			g_f2091 = 0f;
			g_f2092 = g_fAxis9;
		}
		else{
			g_f2091 = 0f;
			g_f2092 = 0f;
		}
		if( g_fAxis10 < 0f ){
			g_f2101 = g_fAxis10;
			g_f2102 = 0f;
		}
		else if( g_fAxis10 > 0f ){
			g_f2101 = 0f;
			g_f2102 = g_fAxis10;
		}
		else{
			g_f2101 = 0f;
			g_f2102 = 0f;
		}
		if( g_fAxis11 < 0f ){
			g_f2111 = g_fAxis11;
			g_f2112 = 0f;
		}
		else if( g_fAxis11 > 0f ){
			g_f2111 = 0f;
			g_f2112 = g_fAxis11;
		}
		else{
			g_f2111 = 0f;
			g_f2112 = 0f;
		}
		if( g_fAxis12 < 0f ){
			g_f2121 = g_fAxis12;
			g_f2122 = 0f;
		}
		else if( g_fAxis12 > 0f ){
			g_f2121 = 0f;
			g_f2122 = g_fAxis12;
		}
		else{
			g_f2121 = 0f;
			g_f2122 = 0f;
		}

		// Trigger values pass through whole; the -1 rest value is kept so the trigger tests can
		// compare against it.
		g_f3041 = g_fAxis4PS4;
		g_f3051 = g_fAxis5PS4;

		// Fresh readings for the current frame; they become the half fields on the next call.
		g_fMouseWheel = Input.GetAxis("MouseWheel");
		g_fAxisX = Input.GetAxis("AxisX");
		g_fAxisY = Input.GetAxis("AxisY");
		g_fAxis3 = Input.GetAxis("Axis3");
		g_fAxis4 = Input.GetAxis("Axis4");
		g_fAxis5 = Input.GetAxis("Axis5");
		g_fAxis6 = Input.GetAxis("Axis6");
		g_fAxis7 = Input.GetAxis("Axis7");
		g_fAxis8 = Input.GetAxis("Axis8");
		g_fAxis9 = Input.GetAxis("Axis9");
		g_fAxis10 = Input.GetAxis("Axis10");
		g_fAxis11 = Input.GetAxis("Axis11");
		g_fAxis12 = Input.GetAxis("Axis12");
		g_fAxis4PS4 = Input.GetAxis("Axis4PS4");
		g_fAxis5PS4 = Input.GetAxis("Axis5PS4");
	}

	/// <summary>
	/// Returns the first axis ID whose press edge happened this frame, or -1. Scan order sets
	/// priority: wheel, AxisX, AxisY, axes 4 to 12, then axis 3, then the triggers. So if AxisX and
	/// Axis3 both cross in one frame, the result is 2011. Whole-axis IDs ending in 0 are never
	/// returned.
	/// </summary>
	public static int GetAxisKeyDownID(float fSensitivity=0f) {
		if( GetAxisKeyDown(1001, fSensitivity) ){
			return 1001;
		}
		if( GetAxisKeyDown(1002, fSensitivity) ){
			return 1002;
		}
		if( GetAxisKeyDown(2011, fSensitivity) ){
			return 2011;
		}
		if( GetAxisKeyDown(2012, fSensitivity) ){
			return 2012;
		}
		if( GetAxisKeyDown(2021, fSensitivity) ){
			return 2021;
		}
		if( GetAxisKeyDown(2022, fSensitivity) ){
			return 2022;
		}
		if( GetAxisKeyDown(2041, fSensitivity) ){
			return 2041;
		}
		if( GetAxisKeyDown(2042, fSensitivity) ){
			return 2042;
		}
		if( GetAxisKeyDown(2051, fSensitivity) ){
			return 2051;
		}
		if( GetAxisKeyDown(2052, fSensitivity) ){
			return 2052;
		}
		if( GetAxisKeyDown(2061, fSensitivity) ){
			return 2061;
		}
		if( GetAxisKeyDown(2062, fSensitivity) ){
			return 2062;
		}
		if( GetAxisKeyDown(2071, fSensitivity) ){
			return 2071;
		}
		if( GetAxisKeyDown(2072, fSensitivity) ){
			return 2072;
		}
		if( GetAxisKeyDown(2081, fSensitivity) ){
			return 2081;
		}
		if( GetAxisKeyDown(2082, fSensitivity) ){
			return 2082;
		}
		if( GetAxisKeyDown(2091, fSensitivity) ){
			return 2091;
		}
		if( GetAxisKeyDown(2092, fSensitivity) ){
			return 2092;
		}
		if( GetAxisKeyDown(2101, fSensitivity) ){
			return 2101;
		}
		if( GetAxisKeyDown(2102, fSensitivity) ){
			return 2102;
		}
		if( GetAxisKeyDown(2111, fSensitivity) ){
			return 2111;
		}
		if( GetAxisKeyDown(2112, fSensitivity) ){
			return 2112;
		}
		if( GetAxisKeyDown(2121, fSensitivity) ){
			return 2121;
		}
		if( GetAxisKeyDown(2122, fSensitivity) ){
			return 2122;
		}
		// Axis 3 is checked only after axis 12.
		if( GetAxisKeyDown(2031, fSensitivity) ){
			return 2031;
		}
		if( GetAxisKeyDown(2032, fSensitivity) ){
			return 2032;
		}
		if( GetAxisKeyDown(3041, fSensitivity) ){
			return 3041;
		}
		if( GetAxisKeyDown(3051, fSensitivity) ){
			return 3051;
		}
		return -1;
	}
	/// <summary>
	/// Same order for the held state at threshold 0, so any nonzero previous-frame reading counts;
	/// e.g. g_f2012 = 0.01 returns 2012 unless an earlier ID is held.
	/// </summary>
	public static int GetAxisKeyID() {
		if( GetAxisKey(1001) ){
			return 1001;
		}
		if( GetAxisKey(1002) ){
			return 1002;
		}
		if( GetAxisKey(2011) ){
			return 2011;
		}
		if( GetAxisKey(2012) ){
			return 2012;
		}
		if( GetAxisKey(2021) ){
			return 2021;
		}
		if( GetAxisKey(2022) ){
			return 2022;
		}
		if( GetAxisKey(2041) ){
			return 2041;
		}
		if( GetAxisKey(2042) ){
			return 2042;
		}
		if( GetAxisKey(2051) ){
			return 2051;
		}
		if( GetAxisKey(2052) ){
			return 2052;
		}
		if( GetAxisKey(2061) ){
			return 2061;
		}
		if( GetAxisKey(2062) ){
			return 2062;
		}
		if( GetAxisKey(2071) ){
			return 2071;
		}
		if( GetAxisKey(2072) ){
			return 2072;
		}
		if( GetAxisKey(2081) ){
			return 2081;
		}
		if( GetAxisKey(2082) ){
			return 2082;
		}
		if( GetAxisKey(2091) ){
			return 2091;
		}
		if( GetAxisKey(2092) ){
			return 2092;
		}
		if( GetAxisKey(2101) ){
			return 2101;
		}
		if( GetAxisKey(2102) ){
			return 2102;
		}
		if( GetAxisKey(2111) ){
			return 2111;
		}
		if( GetAxisKey(2112) ){
			return 2112;
		}
		if( GetAxisKey(2121) ){
			return 2121;
		}
		if( GetAxisKey(2122) ){
			return 2122;
		}
		if( GetAxisKey(2031) ){
			return 2031;
		}
		if( GetAxisKey(2032) ){
			return 2032;
		}
		if( GetAxisKey(3041) ){
			return 3041;
		}
		if( GetAxisKey(3051) ){
			return 3051;
		}
		return -1;
	}
	
	/// <summary>
	/// The magnitude of fSensitivity goes through Common.Clamp with 0 and 1 to form a symmetric
	/// band. A press edge needs the previous half inside the band and the current raw reading
	/// beyond it in that half's direction. Example with 0.5 on 2012: previous 0 and current 0.7
	/// fires; on the next frame the previous value of 0.7 fails the first test, so one push fires
	/// once. IDs without a case, including whole-axis IDs like 1000 or 2010, return false.
	/// </summary>
	public static bool GetAxisKeyDown(int ID, float fSensitivity=0f) {
		float fAbsSens = Common.Clamp(Mathf.Abs(fSensitivity), 0f, 1f);
		float fNegSens = -fAbsSens;
		switch (ID) {
			case 1001:
				// g_f1001 is 0 or negative, so >= fNegSens means the wheel's negative half was not
				// past the band last frame.
				if( g_f1001 >= fNegSens && g_fMouseWheel < fNegSens ){
					return true;
				}
				break;
			case 1002:
				if( g_f1002 <= fAbsSens && g_fMouseWheel > fAbsSens ){
					return true;
				}
				break;
			case 2011:
				if( g_f2011 >= fNegSens && g_fAxisX < fNegSens ){
					return true;
				}
				break;
			case 2012:
				if( g_f2012 <= fAbsSens && g_fAxisX > fAbsSens ){
					return true;
				}
				break;
			case 2021:
				if( g_f2021 >= fNegSens && g_fAxisY < fNegSens ){
					return true;
				}
				break;
			case 2022:
				if( g_f2022 <= fAbsSens && g_fAxisY > fAbsSens ){
					return true;
				}
				break;
			case 2031:
				if( g_f2031 >= fNegSens && g_fAxis3 < fNegSens ){
					return true;
				}
				break;
			case 2032:
				if( g_f2032 <= fAbsSens && g_fAxis3 > fAbsSens ){
					return true;
				}
				break;
			case 2041:
				// Generic axes 4 and 5 are ignored when Config.iGameControllerType is 1; the
				// trigger IDs 3041 and 3051 are live only for that type.
				if( Config.iGameControllerType != 1 && g_f2041 >= fNegSens && g_fAxis4 < fNegSens ){
					return true;
				}
				break;
			case 2042:
				if( Config.iGameControllerType != 1 && g_f2042 <= fAbsSens && g_fAxis4 > fAbsSens ){
					return true;
				}
				break;
			case 2051:
				if( Config.iGameControllerType != 1 && g_f2051 >= fNegSens && g_fAxis5 < fNegSens ){
					return true;
				}
				break;
			case 2052:
				if( Config.iGameControllerType != 1 && g_f2052 <= fAbsSens && g_fAxis5 > fAbsSens ){
					return true;
				}
				break;
			case 2061:
				if( g_f2061 >= fNegSens && g_fAxis6 < fNegSens ){
					return true;
				}
				break;
			case 2062:
				if( g_f2062 <= fAbsSens && g_fAxis6 > fAbsSens ){
					return true;
				}
				break;
			case 2071:
				if( g_f2071 >= fNegSens && g_fAxis7 < fNegSens ){
					return true;
				}
				break;
			case 2072:
				if( g_f2072 <= fAbsSens && g_fAxis7 > fAbsSens ){
					return true;
				}
				break;
			case 2081:
				if( g_f2081 >= fNegSens && g_fAxis8 < fNegSens ){
					return true;
				}
				break;
			case 2082:
				if( g_f2082 <= fAbsSens && g_fAxis8 > fAbsSens ){
					return true;
				}
				break;
			case 2091:
				if( g_f2091 >= fNegSens && g_fAxis9 < fNegSens ){
					return true;
				}
				break;
			case 2092:
				if( g_f2092 <= fAbsSens && g_fAxis9 > fAbsSens ){
					return true;
				}
				break;
			case 2101:
				if( g_f2101 >= fNegSens && g_fAxis10 < fNegSens ){
					return true;
				}
				break;
			case 2102:
				if( g_f2102 <= fAbsSens && g_fAxis10 > fAbsSens ){
					return true;
				}
				break;
			case 2111:
				if( g_f2111 >= fNegSens && g_fAxis11 < fNegSens ){
					return true;
				}
				break;
			case 2112:
				if( g_f2112 <= fAbsSens && g_fAxis11 > fAbsSens ){
					return true;
				}
				break;
			case 2121:
				if( g_f2121 >= fNegSens && g_fAxis12 < fNegSens ){
					return true;
				}
				break;
			case 2122:
				if( g_f2122 <= fAbsSens && g_fAxis12 > fAbsSens ){
					return true;
				}
				break;
			case 3041:
				// Triggers ignore fSensitivity: any rise from the -1 rest fires, e.g. -1 to -0.98.
				if( Config.iGameControllerType == 1 && g_f3041 <= -1f && g_fAxis4PS4 > -1f ){
					return true;
				}
				break;
			case 3051:
				if( Config.iGameControllerType == 1 && g_f3051 <= -1f && g_fAxis5PS4 > -1f ){
					return true;
				}
				break;
		}
		return false;
	}
	
	/// <summary>
	/// Release test: the previous half was nonzero and the current raw value is back at rest (zero,
	/// or the other side of it). A decrease alone does not count, so 0.9 to 0.8 on 2012 is still
	/// held and only 0.8 to 0 reports a release.
	/// </summary>
	public static bool GetAxisKeyUp(int ID) {
		// Releases use 0 as the line whatever threshold the press used, so 2012 going from 0.3 to
		// 0 reports up even though a 0.5-threshold press never fired for it. Controller gating for
		// axes 4 and 5 and for the triggers matches GetAxisKeyDown, and unknown IDs return false.
		switch (ID) {
			case 1001:
				if( g_fMouseWheel >= 0.0f && g_f1001 != 0.0f ){
					return true;
				}
				break;
			case 1002:
				if( g_fMouseWheel <= 0.0f && g_f1002 != 0.0f ){
					return true;
				}
				break;
			case 2011:
				if( g_fAxisX >= 0.0f && g_f2011 != 0.0f ){
					return true;
				}
				break;
			case 2012:
				if( g_fAxisX <= 0.0f && g_f2012 != 0.0f ){
					return true;
				}
				break;
			case 2021:
				if( g_fAxisY >= 0.0f && g_f2021 != 0.0f ){
					return true;
				}
				break;
			case 2022:
				if( g_fAxisY <= 0.0f && g_f2022 != 0.0f ){
					return true;
				}
				break;
			case 2031:
				if( g_fAxis3 >= 0.0f && g_f2031 != 0.0f ){
					return true;
				}
				break;
			case 2032:
				if( g_fAxis3 <= 0.0f && g_f2032 != 0.0f ){
					return true;
				}
				break;
			case 2041:
				if( Config.iGameControllerType != 1 && g_fAxis4 >= 0.0f && g_f2041 != 0.0f ){
					return true;
				}
				break;
			case 2042:
				if( Config.iGameControllerType != 1 && g_fAxis4 <= 0.0f && g_f2042 != 0.0f ){
					return true;
				}
				break;
			case 2051:
				if( Config.iGameControllerType != 1 && g_fAxis5 >= 0.0f && g_f2051 != 0.0f ){
					return true;
				}
				break;
			case 2052:
				if( Config.iGameControllerType != 1 && g_fAxis5 <= 0.0f && g_f2052 != 0.0f ){
					return true;
				}
				break;
			case 2061:
				if( g_fAxis6 >= 0.0f && g_f2061 != 0.0f ){
					return true;
				}
				break;
			case 2062:
				if( g_fAxis6 <= 0.0f && g_f2062 != 0.0f ){
					return true;
				}
				break;
			case 2071:
				if( g_fAxis7 >= 0.0f && g_f2071 != 0.0f ){
					return true;
				}
				break;
			case 2072:
				if( g_fAxis7 <= 0.0f && g_f2072 != 0.0f ){
					return true;
				}
				break;
			case 2081:
				if( g_fAxis8 >= 0.0f && g_f2081 != 0.0f ){
					return true;
				}
				break;
			case 2082:
				if( g_fAxis8 <= 0.0f && g_f2082 != 0.0f ){
					return true;
				}
				break;
			case 2091:
				if( g_fAxis9 >= 0.0f && g_f2091 != 0.0f ){
					return true;
				}
				break;
			case 2092:
				if( g_fAxis9 <= 0.0f && g_f2092 != 0.0f ){
					return true;
				}
				break;
			case 2101:
				if( g_fAxis10 >= 0.0f && g_f2101 != 0.0f ){
					return true;
				}
				break;
			case 2102:
				if( g_fAxis10 <= 0.0f && g_f2102 != 0.0f ){
					return true;
				}
				break;
			case 2111:
				if( g_fAxis11 >= 0.0f && g_f2111 != 0.0f ){
					return true;
				}
				break;
			case 2112:
				if( g_fAxis11 <= 0.0f && g_f2112 != 0.0f ){
					return true;
				}
				break;
			case 2121:
				if( g_fAxis12 >= 0.0f && g_f2121 != 0.0f ){
					return true;
				}
				break;
			case 2122:
				if( g_fAxis12 <= 0.0f && g_f2122 != 0.0f ){
					return true;
				}
				break;
			case 3041:
				// Trigger axes rest at -1; a release is the first frame the value is back at -1.
				if( Config.iGameControllerType == 1 && g_f3041 > -1f && g_fAxis4PS4 <= -1f ){
					return true;
				}
				break;
			case 3051:
				if( Config.iGameControllerType == 1 && g_f3051 > -1f && g_fAxis5PS4 <= -1f ){
					return true;
				}
				break;
		}
		return false;
	}
	
	/// <summary>
	/// Held test on the previous frame's half only, strictly past the band: with 0.5, g_f2012 = 0.5
	/// is not held but 0.51 is.
	/// </summary>
	public static bool GetAxisKey(int ID, float fSensitivity=0f) {
		float fAbsSens = Common.Clamp(Mathf.Abs(fSensitivity), 0f, 1f);
		float fNegSens = -fAbsSens;
		switch (ID) {
			case 1001:
				if( g_f1001 < fNegSens ){
					return true;
				}
				break;
			case 1002:
				if( g_f1002 > fAbsSens ){
					return true;
				}
				break;
			case 2011:
				if( g_f2011 < fNegSens ){
					return true;
				}
				break;
			case 2012:
				if( g_f2012 > fAbsSens ){
					return true;
				}
				break;
			case 2021:
				if( g_f2021 < fNegSens ){
					return true;
				}
				break;
			case 2022:
				if( g_f2022 > fAbsSens ){
					return true;
				}
				break;
			case 2031:
				if( g_f2031 < fNegSens ){
					return true;
				}
				break;
			case 2032:
				if( g_f2032 > fAbsSens ){
					return true;
				}
				break;
			case 2041:
				if( Config.iGameControllerType != 1 && g_f2041 < fNegSens ){
					return true;
				}
				break;
			case 2042:
				if( Config.iGameControllerType != 1 && g_f2042 > fAbsSens ){
					return true;
				}
				break;
			case 2051:
				if( Config.iGameControllerType != 1 && g_f2051 < fNegSens ){
					return true;
				}
				break;
			case 2052:
				if( Config.iGameControllerType != 1 && g_f2052 > fAbsSens ){
					return true;
				}
				break;
			case 2061:
				if( g_f2061 < fNegSens ){
					return true;
				}
				break;
			case 2062:
				if( g_f2062 > fAbsSens ){
					return true;
				}
				break;
			case 2071:
				if( g_f2071 < fNegSens ){
					return true;
				}
				break;
			case 2072:
				if( g_f2072 > fAbsSens ){
					return true;
				}
				break;
			case 2081:
				if( g_f2081 < fNegSens ){
					return true;
				}
				break;
			case 2082:
				if( g_f2082 > fAbsSens ){
					return true;
				}
				break;
			case 2091:
				if( g_f2091 < fNegSens ){
					return true;
				}
				break;
			case 2092:
				if( g_f2092 > fAbsSens ){
					return true;
				}
				break;
			case 2101:
				if( g_f2101 < fNegSens ){
					return true;
				}
				break;
			case 2102:
				if( g_f2102 > fAbsSens ){
					return true;
				}
				break;
			case 2111:
				if( g_f2111 < fNegSens ){
					return true;
				}
				break;
			case 2112:
				if( g_f2112 > fAbsSens ){
					return true;
				}
				break;
			case 2121:
				if( g_f2121 < fNegSens ){
					return true;
				}
				break;
			case 2122:
				if( g_f2122 > fAbsSens ){
					return true;
				}
				break;
			case 3041:
				// Held whenever the trigger was above its -1 rest last frame, again without a
				// threshold.
				if( Config.iGameControllerType == 1 && g_f3041 > -1f ){
					return true;
				}
				break;
			case 3051:
				if( Config.iGameControllerType == 1 && g_f3051 > -1f ){
					return true;
				}
				break;
		}
		return false;
	}

	/// <summary>
	/// Returns a magnitude of 0 or more for the previous frame. Halves are read as stored and the
	/// final Mathf.Abs flips negative halves, so g_f2011 = -0.6 gives 0.6.
	/// </summary>
	public static float GetAxis(int ID) {
		float fValue=0f;
		switch (ID) {
			case 1001:
				fValue = g_f1001;
				break;
			case 1002:
				fValue = g_f1002;
				break;
			case 2011:
				fValue = g_f2011;
				break;
			case 2012:
				fValue = g_f2012;
				break;
			case 2021:
				fValue = g_f2021;
				break;
			case 2022:
				fValue = g_f2022;
				break;
			case 2031:
				fValue = g_f2031;
				break;
			case 2032:
				fValue = g_f2032;
				break;
			case 2041:
				// Controller type 1 zeroes axes 4 and 5, matching the key tests.
				if( Config.iGameControllerType == 1 ){
					fValue = 0f;
				}
				else{
					fValue = g_f2041;
				}
				break;
			case 2042:
				if( Config.iGameControllerType == 1 ){
					fValue = 0f;
				}
				else{
					fValue = g_f2042;
				}
				break;
			case 2051:
				if( Config.iGameControllerType == 1 ){
					fValue = 0f;
				}
				else{
					fValue = g_f2051;
				}
				break;
			case 2052:
				if( Config.iGameControllerType == 1 ){
					fValue = 0f;
				}
				else{
					fValue = g_f2052;
				}
				break;
			case 2061:
				fValue = g_f2061;
				break;
			case 2062:
				fValue = g_f2062;
				break;
			case 2071:
				fValue = g_f2071;
				break;
			case 2072:
				fValue = g_f2072;
				break;
			case 2081:
				fValue = g_f2081;
				break;
			case 2082:
				fValue = g_f2082;
				break;
			case 2091:
				fValue = g_f2091;
				break;
			case 2092:
				fValue = g_f2092;
				break;
			case 2101:
				fValue = g_f2101;
				break;
			case 2102:
				fValue = g_f2102;
				break;
			case 2111:
				fValue = g_f2111;
				break;
			case 2112:
				fValue = g_f2112;
				break;
			case 2121:
				fValue = g_f2121;
				break;
			case 2122:
				fValue = g_f2122;
				break;
			case 3041:
				if( Config.iGameControllerType != 1 ){
					fValue = 0f;
				}
				else{
					// Maps the -1 to 1 trigger range onto 0 to 1: -1 gives 0, 0 gives 0.5, and 1
					// gives 1.
					fValue = (g_f3041+1.0f)*0.5f;
				}
				break;
			case 3051:
				if( Config.iGameControllerType != 1 ){
					fValue = 0f;
				}
				else{
					fValue = (g_f3051+1.0f)*0.5f;
				}
				break;
		    default:
				// Other IDs fall back to the held test, giving 1 or 0. That covers KeyCode
				// buttons, while unlisted IDs from 1000 up, like 1000 or 2010, yield 0 because
				// GetAxisKey has no case for them.
				if( GetKey(ID) ){
					fValue = 1f;
				}
				break;
		}
		return Mathf.Abs(fValue);
	}

	/// <summary>
	/// Display names cover the whole-axis IDs ending in 0 as well as both halves; KeyCode IDs and
	/// anything else get "Unknow".
	/// </summary>
	public static string GetAxisIDName(int ID) {
		switch (ID) {
			case 1000:
				return "MouseWheel";
			case 1001:
				return "MouseWheel-";
			case 1002:
				return "MouseWheel+";
			case 2010:
				return "JoystickXAxis";
			case 2011:
				return "JoystickXAxis-";
			case 2012:
				return "JoystickXAxis+";
			case 2020:
				return "JoystickYAxis";
			case 2021:
				return "JoystickYAxis-";
			case 2022:
				return "JoystickYAxis+";
			case 2030:
				return "Joystick3rdAxis";
			case 2031:
				return "Joystick3rdAxis-";
			case 2032:
				return "Joystick3rdAxis+";
			case 2040:
				return "Joystick4thAxis";
			case 2041:
				return "Joystick4thAxis-";
			case 2042:
				return "Joystick4thAxis+";
			case 2050:
				return "Joystick5thAxis";
			case 2051:
				return "Joystick5thAxis-";
			case 2052:
				return "Joystick5thAxis+";
			case 2060:
				return "Joystick6thAxis";
			case 2061:
				return "Joystick6thAxis-";
			case 2062:
				return "Joystick6thAxis+";
			case 2070:
				return "Joystick7thAxis";
			case 2071:
				return "Joystick7thAxis-";
			case 2072:
				return "Joystick7thAxis+";
			case 2080:
				return "Joystick8thAxis";
			case 2081:
				return "Joystick8thAxis-";
			case 2082:
				return "Joystick8thAxis+";
			case 2090:
				return "Joystick9thAxis";
			case 2091:
				return "Joystick9thAxis-";
			case 2092:
				return "Joystick9thAxis+";
			case 2100:
				return "Joystick10thAxis";
			case 2101:
				return "Joystick10thAxis-";
			case 2102:
				return "Joystick10thAxis+";
			case 2110:
				return "Joystick11thAxis";
			case 2111:
				return "Joystick11thAxis-";
			case 2112:
				return "Joystick11thAxis+";
			case 2120:
				return "Joystick12thAxis";
			case 2121:
				return "Joystick12thAxis-";
			case 2122:
				return "Joystick12thAxis+";
			case 3041:
				return "DS4_4thAxis";
			case 3051:
				return "DS4_5thAxis";
			default:
				return "Unknow";
		}
	}
}
