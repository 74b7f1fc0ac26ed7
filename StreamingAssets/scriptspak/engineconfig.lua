-- Engine config (ClientInfo.ReadDebugConfig reads ConfigTable; flags are 1 = on, 0 or a missing number is unset).
ConfigTable.EngineModule = {http_thread = 2, max_download_thread = 2, gc_time = 60, label_standard_char = ")_-",
	open_debug_module = 0, download_store_count = 3, panel_setting_read_type = 0,
	atlas_cache = 5, icon_cache = 5, uiresource_force_unload_cnt = 5, atlas_preload_cache_time = 20}
ConfigTable.PrintModule = {out_to_console = 1, error_printer = 1, out_to_file = 0}
ConfigTable.DisplayModule = {display_stats = 0}
ConfigTable.PerformancePrintModule = {print_stats_spf = 0, time_interval_print = 25}
ConfigTable.TestModule = {show_uiroot3d = 0}
ConfigTable.check_md5 = 1
ConfigTable.pop_window = 1
ConfigTable.res_download_timeout_second = 30
ConfigTable.thread_stack_size = 1048576
