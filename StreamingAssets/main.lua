-- The game's Lua entry (plainest form): the globals the C# calls.
frame_count = 0
SkinQualityConfig = {MainRole = 2, OtherRole = 1, NPC = 1, Monster = 1, Mount = 1}

function start() started = true print("main.lua: start") end
function update(dt) frame_count = frame_count + 1 end
function Stop() stopped = true print("main.lua: Stop after " .. frame_count .. " updates") end
function OnCreateUiManager() ui_manager_created = true end
function traceback(msg) return debug.traceback(msg, 2) end
function PrintDebugTrace() print(debug.traceback()) end
function OnNetRecv(...) end
function OnNetDisconnect(...) end
function OnNetAsyncConnected(...) end
