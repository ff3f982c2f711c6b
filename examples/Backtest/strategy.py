# A sample strategy: holds 000001.XSHE while it closes above its 10-day average.
from IQEngine.api import *


def initialize(context):
    context.s1 = "000001.XSHE"
    context.closes = []


def handle_data(context, bar_dict):
    context.closes = (context.closes + [bar_dict[context.s1].close])[-10:]
    average = sum(context.closes) / len(context.closes)
    position = context.portfolio.positions.get(context.s1)
    held = position.amount if position else 0
    if bar_dict[context.s1].close > average and held == 0:
        order(context.s1, 10000, 'BUY')
    elif bar_dict[context.s1].close < average and held > 0:
        order(context.s1, held, 'SELL')
        logger.info("sold %d at %.2f" % (held, bar_dict[context.s1].close))
