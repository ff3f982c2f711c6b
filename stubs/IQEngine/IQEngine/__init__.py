# Stand-in for the Python back-test engine package "IQEngine" that the QUABERIX IQE plug-in drives.
# It runs a strategy's initialize(context) and handle_data(context, bar_dict) over daily CSV bars,
# fills its orders and reports in message dicts (see core/engine.py); core/manager.py runs the jobs
# in worker processes. The data set in tests/testdatas/testdata is generated, not market data.
