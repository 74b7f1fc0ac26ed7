-- Texts of the loading and update screen (UILoadPanel, the update states).
LoadingModule = {
	loading_bg_tips = "Stand-in client", loading_tips_defalut = "Updating...", loading_CURRENT_LOAING_PROCCESS = "Total progress",
	update_title = "Update", confirm = "OK", cancel = "Cancel", force_update = "This client is too old, please update it",
	remind_update = "A new client version is out", update_version = "Download", confirm_update = "OK", cancel_update = "Cancel",
	tips_update_title = "Update", tips_update_content1 = "No Wi-Fi: download over mobile data? (about ", tips_update_content2 = "MB)",
	downloading_tips1 = "Downloaded ", downloading_tips2 = "M/", downloading_tips3 = "M, speed: ", downloading_tips4 = "KB/s",
	downing_files = "Downloading the latest files", extracting_file = "Extracting files", first_enter_game = "First start, please wait",
	request_mobile_config = "Asking for updates", resource_check = "Checking resources",
	confirm_update_tips = "No Wi-Fi: download over mobile data?", enter_game = "Entering the game..", error_code = "error code",
	file_release_error = "File release failed", request_config_error = "Update request failed, check the network",
	file_download_error = "File download failed", file_download_timeout = "File download timed out",
	file_md5_not_match = "File check failed", extract_error = "Extraction failed", platform_error = "Bad local config",
	wifi_error = "No network", no_space_error = "Not enough space", sd_card_unmount = "Storage not available",
	cancel_update_error = "You cancelled the update", server_updating = "The server is updating",
	config_paramter_error = "Bad request parameters", diff_file_error = "Diff file list failed",
}
