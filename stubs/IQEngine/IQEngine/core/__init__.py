# Stand-in for IQEngine.core: the running manager and the back test of one job.
