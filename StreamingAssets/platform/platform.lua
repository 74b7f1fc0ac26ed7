-- The channel's platform config: the update server is the stand-in on 127.0.0.1 (stubs/server).
PlatformTable.common = {
	login_mode = 0, ditch_name = "standin", sdk_version = "1.0",
	config_url = "http://127.0.0.1:8000/mobile_config.txt",
	config_url2 = "http://127.0.0.1:8000/mobile_config.txt",
	config_url3 = "http://127.0.0.1:8000",
	skip_update = 0, no_useBitmap_flag = 0, scene_res_download = 0, play_res_download = 0,
	plat_url_device_static = "", appstore = 0, no_loading_logo = 0,
}
